// Stand-in for Microsoft.Xna.Framework.Graphics.SpriteBatch: inert (draws nothing).
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Draws images on the graphics device.
    /// </summary>
    public class SpriteBatch : System.IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpriteBatch"/> class for a graphics device.
        /// </summary>
        /// <param name="graphicsDevice">The graphics device.</param>
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
        }

        /// <summary>
        /// Begins a batch of drawing (nothing is drawn).
        /// </summary>
        public void Begin()
        {
        }

        /// <summary>
        /// Ends a batch of drawing (nothing is drawn).
        /// </summary>
        public void End()
        {
        }

        /// <summary>
        /// Releases the batch.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Draws an image (nothing is drawn).
        /// </summary>
        /// <param name="texture">The image.</param>
        /// <param name="position">Where its top left corner goes.</param>
        /// <param name="color">The tint.</param>
        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
        }

        /// <summary>
        /// Draws an image turned and scaled about an origin (nothing is drawn).
        /// </summary>
        /// <param name="texture">The image.</param>
        /// <param name="position">Where the origin goes.</param>
        /// <param name="sourceRectangle">The part of the image to draw, or null for all of it.</param>
        /// <param name="color">The tint.</param>
        /// <param name="rotation">The turn in radians.</param>
        /// <param name="origin">The point of the image that is turned about.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="effects">The mirroring.</param>
        /// <param name="layerDepth">The depth, 0 (front) to 1 (back).</param>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
        }
    }
}
