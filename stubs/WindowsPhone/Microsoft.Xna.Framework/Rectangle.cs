// Stand-in for Microsoft.Xna.Framework.Rectangle: a rectangle of whole pixels.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A rectangle of whole pixels.
    /// </summary>
    public struct Rectangle
    {
        /// <summary>The left edge.</summary>
        public int X;

        /// <summary>The top edge.</summary>
        public int Y;

        /// <summary>The width.</summary>
        public int Width;

        /// <summary>The height.</summary>
        public int Height;

        /// <summary>
        /// Gets the empty rectangle (all zero).
        /// </summary>
        public static Rectangle Empty
        {
            get { return default(Rectangle); }
        }
    }
}
