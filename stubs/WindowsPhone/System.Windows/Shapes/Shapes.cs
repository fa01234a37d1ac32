// Stand-in for Silverlight's System.Windows.Shapes: Shape and Rectangle (fill and stroke kept; nothing is drawn).
namespace System.Windows.Shapes
{
    using System.Windows.Media;

    /// <summary>A drawn shape.</summary>
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public Stretch Stretch { get; set; }
    }

    /// <summary>A rectangle.</summary>
    public sealed class Rectangle : Shape
    {
    }
}
