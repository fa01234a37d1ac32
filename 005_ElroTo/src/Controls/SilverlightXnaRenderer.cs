/*
 * Renders a Silverlight UIElement tree into an XNA texture and draws that texture with a
 * SpriteBatch. UpdateSize must run before anything happens: until a renderer exists,
 * RenderSilverlight and DrawToSprite do nothing. RenderSilverlight refreshes the texture that
 * DrawToSprite then draws.
 */
namespace Cyvotra.Controls
{
    using System;
    using System.Windows;
    using Common;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public sealed class SilverlightXnaRenderer : IDisposable
    {
        private readonly UIElement rootElement;
        private UIElementRenderer elementRenderer;
        private int width;
        private int height;

        public SilverlightXnaRenderer(UIElement rootElement)
        {
            VerifyArgument.IsNotNull(rootElement, "rootElement");
            this.rootElement = rootElement;
        }

        public void UpdateSize(int width, int height)
        {
            if (this.elementRenderer != null)
            {
                // The requested size matches the live renderer, so it is kept instead of being
                // rebuilt.
                if (this.width == width && this.height == height)
                {
                    return;
                }

                // A size change discards the old renderer; for example, going from 480x800 to
                // 800x480 builds a new one.
                this.elementRenderer.Dispose();
            }

            this.elementRenderer = new UIElementRenderer(this.rootElement, width, height);
            this.width = width;
            this.height = height;
        }

        public void RenderSilverlight()
        {
            if (this.elementRenderer != null)
            {
                this.elementRenderer.Render();
            }
        }

        public void DrawToSprite(SpriteBatch sprite)
        {
            if (this.elementRenderer != null)
            {
                // The texture is drawn at the top-left corner, untinted, at the size it was
                // rendered.
                sprite.Draw(this.elementRenderer.Texture, Vector2.Zero, Color.White);
            }
        }

        public void Dispose()
        {
            if (this.elementRenderer != null)
            {
                this.elementRenderer.Dispose();
                // Clearing the field makes later render, draw and dispose calls no-ops; calling
                // UpdateSize afterwards builds a new renderer.
                this.elementRenderer = null;
            }
        }
    }
}
