// Stand-in for Microsoft.Xna.Framework.Graphics.UIElementRenderer: inert (renders a Silverlight element to a blank texture).
namespace Microsoft.Xna.Framework.Graphics
{
    using System;
    using System.Windows;

    /// <summary>
    /// Renders a Silverlight element into a texture.
    /// </summary>
    public class UIElementRenderer : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UIElementRenderer"/> class.
        /// </summary>
        /// <param name="rootElement">The element to render.</param>
        /// <param name="textureWidth">The texture's width.</param>
        /// <param name="textureHeight">The texture's height.</param>
        public UIElementRenderer(UIElement rootElement, int textureWidth, int textureHeight)
        {
            if (rootElement == null)
            {
                throw new ArgumentNullException("rootElement");
            }

            // Render never fills this texture, unlike XNA, which draws the element into it.
            this.Texture = new Texture2D(null, textureWidth, textureHeight);
        }

        /// <summary>
        /// Gets the texture the element is rendered into.
        /// </summary>
        public Texture2D Texture { get; private set; }

        /// <summary>
        /// Renders the element (nothing is drawn).
        /// </summary>
        public void Render()
        {
        }

        /// <summary>
        /// Releases the texture.
        /// </summary>
        public void Dispose()
        {
            this.Texture.Dispose();
        }
    }
}
