/*
 * Hides an element when its bound DateTime equals DateTime.MinValue, treating that value as unset,
 * and shows it for any other time.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class DateTimeToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing needs a DateTime, so a null value makes this cast throw.
            var time = (DateTime)value;
            return time != DateTime.MinValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
