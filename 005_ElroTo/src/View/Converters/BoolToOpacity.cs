/*
 * Binding converter that dims an element to half opacity when the bound flag is true and leaves it
 * fully opaque otherwise. Only one-way binding is supported.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows.Data;

    public class BoolToOpacity : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (bool)value ? 0.5 : 1;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
