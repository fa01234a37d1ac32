// Stand-in for Microsoft.Xna.Framework.Graphics.SpriteEffects: how a sprite is mirrored.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// How a sprite is mirrored when drawn.
    /// </summary>
    public enum SpriteEffects
    {
        /// <summary>Not mirrored.</summary>
        None = 0,
    }
}
