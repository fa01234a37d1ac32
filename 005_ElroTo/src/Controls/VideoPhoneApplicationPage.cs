namespace Cyvotra.Controls
{
    using System;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Cyvotra.Vpwp7.UI;

    /// <summary>
    /// A page that shows a video call: while it is shown, a game loop on the shared graphics device updates and draws the
    /// far video's <see cref="Renderer"/>, with the page's own elements drawn over it (<see cref="SilverlightXnaRenderer"/>).
    /// </summary>
    public class VideoPhoneApplicationPage : PhoneApplicationPage
    {
        // 30 frames a second
        private static readonly TimeSpan FrameInterval = TimeSpan.FromTicks(333333);

        private GameTimer gameTimer;
        private SpriteBatch spriteBatch;
        private SilverlightXnaRenderer silverlightRenderer;

        /// <summary>
        /// Gets or sets the renderer of the far video that the game loop updates and draws (null: none).
        /// </summary>
        public IVideoRenderer Renderer { get; set; }

        /// <summary>
        /// Starts the game loop: shares the graphics device with the page and drives the renderer's Update and Draw on a <see cref="GameTimer"/>.
        /// </summary>
        protected void InitializeXNALoop()
        {
            SilverlightXnaDriver.Instance.Initialize();

            if (this.gameTimer != null)
            {
                return;
            }

            var graphicsDevice = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            if (graphicsDevice != null)
            {
                graphicsDevice.SetSharingMode(true);
                this.spriteBatch = new SpriteBatch(graphicsDevice);
            }

            this.silverlightRenderer = new SilverlightXnaRenderer(this);

            this.gameTimer = new GameTimer { UpdateInterval = FrameInterval };
            this.gameTimer.Update += this.OnGameTimerUpdate;
            this.gameTimer.Draw += this.OnGameTimerDraw;
            this.gameTimer.Start();
        }

        /// <summary>
        /// Stops the game loop and gives the graphics device back to the page when the page is left.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            this.StopXNALoop();
            base.OnNavigatedFrom(e);
        }

        private void StopXNALoop()
        {
            if (this.gameTimer == null)
            {
                return;
            }

            this.gameTimer.Stop();
            this.gameTimer.Update -= this.OnGameTimerUpdate;
            this.gameTimer.Draw -= this.OnGameTimerDraw;
            this.gameTimer = null;

            this.silverlightRenderer.Dispose();
            this.silverlightRenderer = null;

            var graphicsDevice = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            if (graphicsDevice != null)
            {
                graphicsDevice.SetSharingMode(false);
            }

            if (this.spriteBatch != null)
            {
                this.spriteBatch.Dispose();
                this.spriteBatch = null;
            }
        }

        private void OnGameTimerUpdate(object sender, GameTimerEventArgs e)
        {
            var renderer = this.Renderer;
            if (renderer != null)
            {
                renderer.Update(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            }
        }

        private void OnGameTimerDraw(object sender, GameTimerEventArgs e)
        {
            var graphicsDevice = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            if (graphicsDevice == null || this.spriteBatch == null)
            {
                return;
            }

            graphicsDevice.Clear(Color.Black);

            if (this.ActualWidth > 0 && this.ActualHeight > 0)
            {
                this.silverlightRenderer.UpdateSize((int)this.ActualWidth, (int)this.ActualHeight);
                this.silverlightRenderer.RenderSilverlight();
            }

            this.spriteBatch.Begin();

            var renderer = this.Renderer;
            if (renderer != null)
            {
                renderer.Draw(this.spriteBatch);
            }

            this.silverlightRenderer.DrawToSprite(this.spriteBatch);
            this.spriteBatch.End();
        }
    }
}
