// Stand-in for Silverlight's System.Windows value types: Thickness, Size, Rect, Point, CornerRadius, GridLength, Duration.
namespace System.Windows
{
    /// <summary>The four widths of a frame (margin, padding).</summary>
    public struct Thickness
    {
        public Thickness(double uniformLength)
        {
            this.Left = this.Top = this.Right = this.Bottom = uniformLength;
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    /// <summary>A width and a height.</summary>
    public struct Size
    {
        /// <summary>
        /// Negative width or height is kept as given in this stub, unlike Silverlight, where the
        /// constructor throws ArgumentException.
        /// </summary>
        public Size(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        public static Size Empty => new Size(double.NegativeInfinity, double.NegativeInfinity);

        public double Width { get; set; }

        public double Height { get; set; }
    }

    /// <summary>A point.</summary>
    public struct Point
    {
        public Point(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>A rectangle.</summary>
    public struct Rect
    {
        /// <summary>
        /// A negative width or height is kept here, unlike Silverlight's Rect, which throws
        /// ArgumentException.
        /// </summary>
        public Rect(double x, double y, double width, double height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public Rect(Point location, Size size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Left => this.X;

        public double Top => this.Y;

        public double Right => this.X + this.Width;

        public double Bottom => this.Y + this.Height;
    }

    /// <summary>The corner radii of a border.</summary>
    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius)
            : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius)
        {
        }

        public CornerRadius(double topLeft, double topRight, double bottomRight, double bottomLeft)
        {
            this.TopLeft = topLeft;
            this.TopRight = topRight;
            this.BottomRight = bottomRight;
            this.BottomLeft = bottomLeft;
        }

        public double TopLeft { get; set; }

        public double TopRight { get; set; }

        public double BottomRight { get; set; }

        public double BottomLeft { get; set; }
    }

    /// <summary>How a grid length is measured.</summary>
    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star,
    }

    /// <summary>The height of a grid row or width of a column.</summary>
    public struct GridLength
    {
        public GridLength(double pixels)
            : this(pixels, GridUnitType.Pixel)
        {
        }

        public GridLength(double value, GridUnitType type)
        {
            this.Value = value;
            this.GridUnitType = type;
        }

        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);

        public double Value { get; }

        public GridUnitType GridUnitType { get; }
    }

    /// <summary>The length of a timeline.</summary>
    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            this.TimeSpan = timeSpan;
            this.HasTimeSpan = true;
        }

        public static Duration Automatic => default(Duration);

        /// <summary>
        /// Forever and Automatic are both the default value in this stub, so they compare equal. In
        /// Silverlight they are two distinct durations.
        /// </summary>
        public static Duration Forever => default(Duration);

        public TimeSpan TimeSpan { get; }

        public bool HasTimeSpan { get; }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }
}
