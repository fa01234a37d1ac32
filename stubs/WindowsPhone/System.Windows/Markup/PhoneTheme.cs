// Part of the stand-in for Silverlight for Windows Phone: the phone's theme resources (PhoneAccentBrush,
// PhoneTextLargeStyle, ...), which the platform gives every app. Values are plain; not a Silverlight type.
namespace System.Windows.Markup
{
    using System.Windows.Media;

    /// <summary>The phone's built-in theme resources.</summary>
    internal static class PhoneTheme
    {
        /// <summary>Gets a theme resource by key, or null for keys that are not the phone's.</summary>
        internal static object Find(string key)
        {
            if (key == null || !key.StartsWith("Phone", StringComparison.Ordinal))
            {
                return null;
            }

            if (key == "PhoneLightThemeVisibility")
            {
                return Visibility.Collapsed;
            }

            if (key == "PhoneDarkThemeVisibility")
            {
                return Visibility.Visible;
            }

            if (key.EndsWith("Brush", StringComparison.Ordinal))
            {
                return new SolidColorBrush(key.Contains("Background") ? Colors.Black : Colors.White);
            }

            if (key.EndsWith("Color", StringComparison.Ordinal))
            {
                return key.Contains("Background") ? Colors.Black : Colors.White;
            }

            if (key.StartsWith("PhoneFontFamily", StringComparison.Ordinal))
            {
                return new FontFamily("Segoe WP");
            }

            if (key.StartsWith("PhoneFontSize", StringComparison.Ordinal))
            {
                return 20.0;
            }

            if (key.EndsWith("Style", StringComparison.Ordinal))
            {
                return new Style();
            }

            if (key.EndsWith("Thickness", StringComparison.Ordinal) || key.EndsWith("Margin", StringComparison.Ordinal))
            {
                return new Thickness(12);
            }

            return null;
        }
    }
}
