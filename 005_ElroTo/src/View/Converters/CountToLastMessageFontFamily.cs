/*
 * Three one-way binding converters that pick an application resource from a count, so items with a
 * positive count look different from those with none. Each accepts the count as an int or as its
 * string form, and treats a null or empty string as zero. A positive count selects the first
 * resource named; zero or less selects the second.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    public class CountToLastMessageFontFamily : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Example: "3" parses to 3 and selects the semibold font, while "" gives 0 and the
            // semilight one. A non-numeric string makes int.Parse throw, and a null value fails on
            // GetType.
            int currentValue = value.GetType() == typeof(string) ? String.IsNullOrEmpty(value.ToString()) ? 0 : int.Parse(value.ToString()) : (int)value;

            return currentValue > 0 ? Application.Current.Resources["PhoneFontFamilySemiBold"] as FontFamily : Application.Current.Resources["PhoneFontFamilySemiLight"] as FontFamily;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Uses the same count parsing as above and chooses between two grey brushes for the
    /// last-message text.
    /// </summary>
    public class CountToLastMessageTextColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int currentValue = value.GetType() == typeof(string) ? String.IsNullOrEmpty(value.ToString()) ? 0 : int.Parse(value.ToString()) : (int)value;
            return currentValue > 0 ? Application.Current.Resources["CyvotraGreyColor"] as SolidColorBrush : Application.Current.Resources["CyvotraLightGreyColor"] as SolidColorBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Uses the same parsing again: positive counts get the orange brush and the rest get grey.
    /// </summary>
    public class CountToMessageTextColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int currentValue = value.GetType() == typeof(string) ? String.IsNullOrEmpty(value.ToString()) ? 0 : int.Parse(value.ToString()) : (int)value;
            return currentValue > 0 ? Application.Current.Resources["CyvotraOrangeColor"] as SolidColorBrush : Application.Current.Resources["CyvotraGreyColor"] as SolidColorBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
