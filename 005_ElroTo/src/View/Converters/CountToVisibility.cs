/*
 * Shows or hides an element from an item count given either as an int or as a numeric string. By
 * default the element is visible only for zero items, and a "true" parameter flips that so it is
 * visible only for a nonzero count.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class CountToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int realNumberOfItems;
            if (value.GetType() == typeof(string))
            {
                // An empty string counts as no data and always collapses, whatever the parameter
                // says.
                if (string.IsNullOrEmpty(value.ToString()))
                {
                    return Visibility.Collapsed;
                }

                realNumberOfItems = int.Parse(value.ToString());
            }
            else
            {
                realNumberOfItems = (int)value;
            }

            var parameterString = (string)parameter;
            // The comparison ignores case, so "TRUE" also works, and any other parameter keeps the
            // default. For example, count 3 with "true" gives Visible, and count 3 without a
            // parameter gives Collapsed.
            if (parameter != null && string.Compare(parameterString, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return realNumberOfItems == 0 ? Visibility.Collapsed : Visibility.Visible;
            }

            return realNumberOfItems == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
