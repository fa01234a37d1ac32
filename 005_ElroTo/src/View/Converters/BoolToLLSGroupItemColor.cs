/*
 * Maps a bool flag to one of two ARGB hex color strings for data binding: false gives the first
 * string and true the second. The result is a string, not a Brush.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows.Data;

    public class BoolToLLSGroupItemColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed bool, because a null or any other type makes this
            // cast throw.
            bool isItemInLlsList = (bool)value;
            if (!isItemInLlsList)
            {
                return "#FFAAE0F7";
            }

            return "#FF00AFF0";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
