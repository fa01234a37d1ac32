// Stand-in for Microsoft.Xna.Framework.Color: an XNA colour.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A colour, packed as ARGB.
    /// </summary>
    public struct Color
    {
        private readonly uint packedValue;

        private Color(uint packedValue)
        {
            this.packedValue = packedValue;
        }

        /// <summary>
        /// Gets black.
        /// </summary>
        public static Color Black
        {
            get { return new Color(0xFF000000); }
        }

        /// <summary>
        /// Gets white.
        /// </summary>
        public static Color White
        {
            get { return new Color(0xFFFFFFFF); }
        }
    }
}
