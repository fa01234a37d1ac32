// Stand-in for Microsoft.Xna.Framework.Vector2: a point of two floats.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A point or offset of two floats.
    /// </summary>
    public struct Vector2
    {
        /// <summary>The x coordinate.</summary>
        public float X;

        /// <summary>The y coordinate.</summary>
        public float Y;

        /// <summary>
        /// Gets the point (0, 0).
        /// </summary>
        public static Vector2 Zero
        {
            get { return default(Vector2); }
        }
    }
}
