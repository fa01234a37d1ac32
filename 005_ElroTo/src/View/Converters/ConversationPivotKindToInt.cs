/*
 * Two-way binding converter that casts a ConversationPivotKind to its underlying integer and back
 * again. Both directions are plain casts with no range check.
 */
namespace Cyvotra.View.Converters
{
    using System;
    using System.Windows.Data;
    using Cyvotra.Common;

    public class ConversationPivotKindToInt : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (ConversationPivotKind)value;
        }
    }
}
