// Stand-in for Microsoft.Xna.Framework.Graphics.Texture2D: inert (an image of a size that holds no pixels).
namespace Microsoft.Xna.Framework.Graphics
{
    using System;

    /// <summary>
    /// A two-dimensional image on the graphics device.
    /// </summary>
    public class Texture2D : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Texture2D"/> class.
        /// </summary>
        /// <param name="graphicsDevice">The graphics device.</param>
        /// <param name="width">The width in pixels.</param>
        /// <param name="height">The height in pixels.</param>
        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public int Height { get; private set; }

        /// <summary>
        /// Sets the pixels (they are not kept).
        /// </summary>
        /// <typeparam name="T">The element type of the pixel data.</typeparam>
        /// <param name="data">The pixel data.</param>
        public void SetData<T>(T[] data) where T : struct
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
        }

        /// <summary>
        /// Releases the texture.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
