namespace Cyvotra.Vpwp7.UI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Media;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// Renders the far end's video with XNA. The game loop calls <see cref="Update"/>, which asks the renderer proxy
    /// for the next frame and keeps it (as a texture when a graphics device is given), and <see cref="Draw"/>, which
    /// draws the last frame into the display region.
    /// </summary>
    internal class VideoRenderer : IVideoRenderer
    {
        /// <summary>
        /// Size of the phone's screen (every Windows Phone 7 phone is 480 x 800), used when no display region is set
        /// </summary>
        private const int ScreenWidth = 480;
        private const int ScreenHeight = 800;

        /// <summary>
        /// Statistics are measured over this many milliseconds and then handed to the proxy
        /// </summary>
        private const int StatsPeriod = 1000;

        private readonly IVideoRendererProxy rendererProxy;
        private readonly object lockObject = new object();

        private byte[] pixels;
        private int frameWidth;
        private int frameHeight;
        private int frameOrientation;
        private Texture2D texture;
        private bool textureIsCurrent;

        private RendererStats statistics;
        private int statsStartTicks;
        private int receivedFrames;
        private int displayedFrames;
        private int updateCalls;
        private int drawCalls;
        private long frameCostTicks;

        private Rectangle displayRegion;
        private Stretch stretchMode;
        private bool layoutIsCurrent;
        private Vector2 drawPosition;
        private float drawScale;

        /// <summary>
        /// Initializes a new instance of the VideoRenderer class
        /// </summary>
        /// <param name="rendererProxy">Proxy that supplies the frames</param>
        public VideoRenderer(IVideoRendererProxy rendererProxy)
        {
            Logger.Log(LogLevel.Api, "Enter");

            if (rendererProxy == null)
            {
                throw new ArgumentNullException("rendererProxy");
            }

            this.rendererProxy = rendererProxy;
            this.State = RendererStates.Rendering;
            // Set through the property so the layout is marked stale from the start.
            this.StretchMode = Stretch.UniformToFill;
            this.IsVisible = true;
            this.statsStartTicks = System.Environment.TickCount;

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Gets the current rendering state
        /// </summary>
        public RendererStates State { get; private set; }

        /// <summary>
        /// Gets or sets the portion of the rendering area where the video is rendered (empty: the whole screen)
        /// </summary>
        public Rectangle DisplayRegion
        {
            get
            {
                return this.displayRegion;
            }

            set
            {
                this.displayRegion = value;
                this.layoutIsCurrent = false;
            }
        }

        /// <summary>
        /// Gets or sets how the video is scaled to the display region
        /// </summary>
        public Stretch StretchMode
        {
            get
            {
                return this.stretchMode;
            }

            set
            {
                this.stretchMode = value;
                this.layoutIsCurrent = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the video is drawn
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets the rendering statistics: displayWidth and displayHeight are the size of the last video frame received,
        /// screenWidth and screenHeight the size of the region it is drawn into, the rates those of the last second.
        /// </summary>
        public RendererStats Statistics
        {
            get
            {
                lock (this.lockObject)
                {
                    // The stats are a struct, so the caller gets a copy that later periods cannot
                    // change.
                    return this.statistics;
                }
            }
        }

        /// <summary>
        /// Pauses the rendering: the video freezes on its last frame
        /// </summary>
        public void Pause()
        {
            Logger.Log(LogLevel.Api, "Enter");

            lock (this.lockObject)
            {
                if (this.State != RendererStates.Rendering)
                {
                    throw new InvalidOperationException(string.Format("Cannot pause the renderer in state {0}", this.State));
                }

                this.State = RendererStates.Paused;
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Resumes a paused rendering
        /// </summary>
        public void Resume()
        {
            Logger.Log(LogLevel.Api, "Enter");

            lock (this.lockObject)
            {
                if (this.State != RendererStates.Paused)
                {
                    throw new InvalidOperationException(string.Format("Cannot resume the renderer in state {0}", this.State));
                }

                this.State = RendererStates.Rendering;
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Stops the rendering for good and releases the last frame
        /// </summary>
        public void Stop()
        {
            Logger.Log(LogLevel.Api, "Enter");

            lock (this.lockObject)
            {
                this.State = RendererStates.Stopped;
                this.pixels = null;
                if (this.texture != null)
                {
                    this.texture.Dispose();
                    this.texture = null;
                }
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Asks the proxy for the next frame and keeps it for Draw. Call from the game's Update.
        /// </summary>
        /// <param name="graphicsDevice">Graphics device used by the game (may be null: the frame is kept, no texture made)</param>
        public void Update(GraphicsDevice graphicsDevice)
        {
            lock (this.lockObject)
            {
                this.updateCalls++;

                // While Paused no frames are fetched, but Draw still draws the existing texture,
                // which gives the frozen last frame. The statistics keep running, so the received
                // rate drops towards zero.
                if (this.State == RendererStates.Rendering)
                {
                    int startTicks = System.Environment.TickCount;
                    Frame frame = this.rendererProxy.GetNextFrame(ColorFormats.BGRA32);
                    if (frame != null)
                    {
                        this.KeepFrame(frame);
                        this.receivedFrames++;
                        // Cost is counted only for calls that returned a frame, which is what
                        // avgFrameCost divides by.
                        this.frameCostTicks += System.Environment.TickCount - startTicks;
                    }

                    // textureIsCurrent keeps an unchanged frame from being uploaded again on every
                    // Update.
                    if (graphicsDevice != null && this.pixels != null && !this.textureIsCurrent)
                    {
                        this.UpdateTexture(graphicsDevice);
                    }
                }

                this.UpdateStatistics();
            }
        }

        /// <summary>
        /// Draws the last frame into the display region. Call from the game's Draw.
        /// </summary>
        /// <param name="spriteBatch">Sprite batch used by the game</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            lock (this.lockObject)
            {
                this.drawCalls++;

                // Paused still draws; only Stopped, hidden, no texture yet or no sprite batch skip
                // drawing.
                if (this.State == RendererStates.Stopped || !this.IsVisible || this.texture == null || spriteBatch == null)
                {
                    return;
                }

                if (!this.layoutIsCurrent)
                {
                    this.CalculateLayout();
                }

                // The origin is the frame's centre, so the rotation turns about the centre and
                // drawPosition is where that centre lands.
                spriteBatch.Draw(
                    this.texture,
                    this.drawPosition,
                    null,
                    Microsoft.Xna.Framework.Color.White,
                    Utilities.DegreesOrientationToRadians(this.frameOrientation),
                    new Vector2 { X = this.frameWidth / 2f, Y = this.frameHeight / 2f },
                    this.drawScale,
                    SpriteEffects.None,
                    0f);

                // This counts draws, not distinct frames: a frame drawn twice counts twice.
                this.displayedFrames++;
            }
        }

        /// <summary>
        /// Recalculates where and how large the video is drawn
        /// </summary>
        public void UpdateLayout()
        {
            lock (this.lockObject)
            {
                this.layoutIsCurrent = false;
            }
        }

        /// <summary>
        /// Copies the frame out of the proxy's buffer (the next query overwrites it)
        /// </summary>
        private void KeepFrame(Frame frame)
        {
            // The pixel array is reused while the frame size stays the same. Copying is needed
            // because the proxy's buffer is overwritten by its next frame.
            int size = (int)frame.Size;
            if (this.pixels == null || this.pixels.Length != size)
            {
                this.pixels = new byte[size];
            }

            Marshal.Copy(frame.Buffer.Pointer, this.pixels, 0, size);

            if (frame.Width != this.frameWidth || frame.Height != this.frameHeight || frame.Orientation != this.frameOrientation)
            {
                this.layoutIsCurrent = false;
            }

            // These display sizes change at once, while the rest of the statistics change only
            // once per period.
            this.frameWidth = frame.Width;
            this.frameHeight = frame.Height;
            this.frameOrientation = Utilities.OrientationDegrees0To360(frame.Orientation);
            // The texture is rebuilt only in Update with a graphics device. Without one the frame
            // is kept but Draw keeps showing the old texture.
            this.textureIsCurrent = false;
            this.statistics.displayWidth = (uint)frame.Width;
            this.statistics.displayHeight = (uint)frame.Height;
        }

        /// <summary>
        /// Puts the kept frame into the texture, making a new texture when the frame size changed
        /// </summary>
        private void UpdateTexture(GraphicsDevice graphicsDevice)
        {
            if (this.texture == null || this.texture.Width != this.frameWidth || this.texture.Height != this.frameHeight)
            {
                // The old texture is disposed before it is replaced, so its graphics memory is not
                // left behind.
                if (this.texture != null)
                {
                    this.texture.Dispose();
                }

                this.texture = new Texture2D(graphicsDevice, this.frameWidth, this.frameHeight);
            }

            this.texture.SetData(this.pixels);
            this.textureIsCurrent = true;
        }

        /// <summary>
        /// Calculates the position and scale of the video in the display region
        /// </summary>
        private void CalculateLayout()
        {
            Rectangle region = this.GetRegion();
            // Every mode other than Uniform, including None and Fill, is laid out as
            // UniformToFill.
            Stretch mode = this.StretchMode == Stretch.Uniform ? Stretch.Uniform : Stretch.UniformToFill;

            Utilities.CalculateScaleAndPosition(mode, this.frameOrientation, this.frameWidth, this.frameHeight, region, out this.drawPosition, out this.drawScale);
            this.layoutIsCurrent = true;
        }

        /// <summary>
        /// The display region, or the whole screen when none is set
        /// </summary>
        private Rectangle GetRegion()
        {
            Rectangle region = this.DisplayRegion;
            // A zero or negative size means no region. The fallback is always the portrait 480 x
            // 800 screen, whatever the page orientation.
            if (region.Width <= 0 || region.Height <= 0)
            {
                region = new Rectangle { X = 0, Y = 0, Width = ScreenWidth, Height = ScreenHeight };
            }

            return region;
        }

        /// <summary>
        /// Once per period: works out the rates and hands the statistics to the proxy
        /// </summary>
        private void UpdateStatistics()
        {
            int now = System.Environment.TickCount;
            // Rates are divided by the real elapsed time, not by StatsPeriod. For example, 30
            // frames over 1200 ms give 25 fps.
            int elapsed = now - this.statsStartTicks;
            if (elapsed < StatsPeriod)
            {
                return;
            }

            float seconds = elapsed / 1000f;
            Rectangle region = this.GetRegion();

            RendererStats stats;
            stats.displayWidth = (uint)this.frameWidth;
            stats.displayHeight = (uint)this.frameHeight;
            stats.screenWidth = (uint)region.Width;
            stats.screenHeight = (uint)region.Height;
            stats.receivedFps = this.receivedFrames / seconds;
            stats.displayFps = this.displayedFrames / seconds;
            // Average milliseconds per received frame; 0 when no frame came, which also avoids
            // dividing by zero.
            stats.avgFrameCost = this.receivedFrames == 0 ? 0 : (uint)(this.frameCostTicks / this.receivedFrames);
            stats.updaeLoopRate = this.updateCalls / seconds;
            stats.drawLoopRate = this.drawCalls / seconds;
            this.statistics = stats;

            this.statsStartTicks = now;
            this.receivedFrames = 0;
            this.displayedFrames = 0;
            this.updateCalls = 0;
            this.drawCalls = 0;
            this.frameCostTicks = 0;

            // The proxy is called while the lock is still held, and with the counters already
            // reset for the next period.
            this.rendererProxy.UpdateStats(stats);
        }
    }
}
