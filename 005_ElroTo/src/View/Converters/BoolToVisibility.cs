/*
 * Turns a bool into Visible or Collapsed. An optional converter parameter inverts the result when
 * it parses as true.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class BoolToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool currentValue = (bool)value;
            // The parameter goes through bool.Parse, so it must read "True" or "False" in any
            // case. For example, value true with parameter "true" gives Collapsed, and with no
            // parameter it gives Visible.
            if (parameter != null && bool.Parse(parameter.ToString()))
            {
                currentValue = !currentValue;
            }

            return currentValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
