/*
 * Maps a focus flag to one of two ARGB hex color strings: false returns the first value and true
 * returns the second. Converting back is not supported.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows.Data;

    public class BoolToLoginTextBoxColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool, because a null or any other type makes the cast
            // throw.
            bool isTextBoxInFocus = (bool)value;
            if (!isTextBoxInFocus)
            {
                return "#FFFFFFFF";
            }

            return "#FFB0E0E6";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
