namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using Cyvotra.Common;
    using Cyvotra.Services;

    /// <summary>
    /// Converts InlineMessageType to Visibility depping on what kind of message type that should be displayed.
    /// Converts to Visible if it should be displayed.
    /// </summary>
    public class MessageTypeToVisibility : IValueConverter
    {
        /// <summary>
        /// Convert value to visibility by checking wether the value is same as parameter.
        /// </summary>
        /// <param name="value">InlineMessageType</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Possible message types</param>
        /// <param name="culture">Culture info</param>
        /// <returns>Visibility for UI</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            VerifyArgument.IsNotNull(value);
            VerifyArgument.IsNotNull(parameter);

            //// Case : IsBlockNotBlockType parameter == "NotBlock"
            //// We are passing NotBlock as the parameter. As a result the value will be converted to 
            //// visibility.Visible if the value is not equal to InlineMessageType.Block. If the passed value, is Block, then the method will return
            //// Visibility.Collapsed and will not be visible in UI.

            bool isNegativeMessageType = false;
            InlineMessageType requiredMessageType;
            // The value may arrive as the enum or as its name; parsing its text ignores case, and
            // an unknown name throws rather than collapsing.
            InlineMessageType givenMessageType = (InlineMessageType)Enum.Parse(typeof(InlineMessageType), value.ToString(), true);

            // Lower-casing first lets "Not", "NOT" and "not" all mark the negated form, e.g.
            // "NotBlock" becomes "block".
            string parameterValue = parameter.ToString().ToLowerInvariant();
            if (parameterValue.StartsWith("not"))
            {
                isNegativeMessageType = true;
                // Every "not" in the text is removed, not only the leading one, before the rest is
                // parsed as the message type.
                parameterValue = parameterValue.Replace("not", string.Empty);
            }

            requiredMessageType = (InlineMessageType)Enum.Parse(typeof(InlineMessageType), parameterValue, true);

            if (!isNegativeMessageType)
            {
                return givenMessageType == requiredMessageType ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                // Negated form: visible for every type except the named one, so "NotBlock" hides
                // only Block.
                return givenMessageType != requiredMessageType ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        
        /// <summary>
        /// Convert back is notimplemented
        /// </summary>
        /// <param name="value">InlineMessageType</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Visibility for UI</param>
        /// <param name="culture">Culture info</param>
        /// <returns>Not implemented, will throw exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings can use this converter; writing back throws.
            throw new NotImplementedException();
        }
    }
}
