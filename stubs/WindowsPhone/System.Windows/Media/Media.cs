// Stand-in for Silverlight's System.Windows.Media: colors, brushes, fonts, image sources, transforms (all inert values).
namespace System.Windows.Media
{
    /// <summary>An ARGB color.</summary>
    public struct Color
    {
        public byte A { get; set; }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString()
        {
            return "#" + this.A.ToString("X2") + this.R.ToString("X2") + this.G.ToString("X2") + this.B.ToString("X2");
        }
    }

    /// <summary>The named colors.</summary>
    public static class Colors
    {
        /// <summary>
        /// Only Black, White and Transparent are given here; Silverlight's Colors also has the
        /// other named colors, such as Red and Blue.
        /// </summary>
        public static Color Black => Color.FromArgb(255, 0, 0, 0);

        public static Color White => Color.FromArgb(255, 255, 255, 255);

        public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
    }

    /// <summary>A paint.</summary>
    public abstract class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1.0;
    }

    /// <summary>A paint of one color.</summary>
    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            this.Color = color;
        }

        public Color Color { get; set; }

        public override string ToString()
        {
            return this.Color.ToString();
        }
    }

    /// <summary>A paint of a camera's viewfinder.</summary>
    public sealed class VideoBrush : Brush
    {
        /// <summary>Paints nothing here: the stand-in has no screen to show the viewfinder on.</summary>
        public void SetSource(Microsoft.Devices.Camera camera)
        {
        }
    }

    /// <summary>A font family by name.</summary>
    public class FontFamily
    {
        public FontFamily(string familyName)
        {
            this.Source = familyName;
        }

        public string Source { get; }

        public override string ToString()
        {
            return this.Source;
        }
    }

    /// <summary>The source of an image.</summary>
    public abstract class ImageSource : DependencyObject
    {
    }

    /// <summary>How content fills its space.</summary>
    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill,
    }

    /// <summary>A 2D transform.</summary>
    public abstract class Transform : DependencyObject
    {
    }

    /// <summary>A move.</summary>
    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>Several transforms in one.</summary>
    [System.Windows.Markup.ContentProperty("Children")]
    public sealed class TransformGroup : Transform
    {
        public System.Collections.ObjectModel.Collection<Transform> Children { get; } = new System.Collections.ObjectModel.Collection<Transform>();
    }
}
