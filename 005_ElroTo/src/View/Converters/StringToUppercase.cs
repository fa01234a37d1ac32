/*
 * One-way binding converter that turns any non-null value into its upper-case string form, using
 * the current culture's casing rules. A null value is rejected by the argument check.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows.Data;
    using Cyvotra.Common;

    public class StringToUppercase : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            VerifyArgument.IsNotNull(value);
            string stringValue = value.ToString();
            return stringValue.ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
