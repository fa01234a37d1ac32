// Stands in for the native engine's video path: the capturer and renderer callbacks, joined as a plain loop.
namespace SkyLibInterop.Video
{
    using System;
    using System.Runtime.InteropServices;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// The engine's video path, one per process as the native engine's. It holds the bound capturer and renderer and
    /// is the callback of both: each frame that the capturer hands over (YCbCr 4:2:0, laid out as its last
    /// FormatChanged says) is converted to BGRA32 and becomes the next frame that the renderer's QueryFrame gets, once.
    /// So the far end's video is one's own camera.
    /// </summary>
    public sealed class VideoLoop : IWPCapturerCb, IWPRendererCb
    {
        /// <summary>
        /// Largest frame the renderer is told to expect (1280 x 720 in BGRA32)
        /// </summary>
        public const int MaxFrameBufferSize = 1280 * 720 * 4;

        /// <summary>
        /// How often the renderer is asked to query frames
        /// </summary>
        public const int PollFrequencyHz = 30;

        private static readonly VideoLoop instance = new VideoLoop();

        /// <summary>
        /// Guards binding and unbinding (never held while frames are handed over)
        /// </summary>
        private readonly object bindLock = new object();

        /// <summary>
        /// Guards the format and the frame
        /// </summary>
        private readonly object frameLock = new object();

        private IWPCapturer capturer;
        private IWPRenderer renderer;

        private CameraFormat format;
        private bool hasFormat;
        private byte[] captured;
        private byte[] frame;
        private int frameWidth;
        private int frameHeight;
        private int frameOrientation;
        private int frameTimeStamp;
        private bool isNewFrame;

        private VideoLoop()
        {
        }

        /// <summary>
        /// Gets the one video path of the process.
        /// </summary>
        public static VideoLoop Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Binds a capturer and a renderer: the ones bound before are stopped and uninitialized, the new ones
        /// initialized with this loop as their callback and started.
        /// </summary>
        /// <param name="wpCapturer">The capturer (may be null)</param>
        /// <param name="wpRenderer">The renderer (may be null)</param>
        public void Bind(IWPCapturer wpCapturer, IWPRenderer wpRenderer)
        {
            lock (this.bindLock)
            {
                this.Unbind();

                lock (this.frameLock)
                {
                    this.hasFormat = false;
                    this.isNewFrame = false;
                }

                if (wpCapturer != null)
                {
                    wpCapturer.Initialize(this);
                    this.capturer = wpCapturer;
                    wpCapturer.Start();
                }

                if (wpRenderer != null)
                {
                    wpRenderer.Initialize(this);
                    this.renderer = wpRenderer;
                    wpRenderer.Start(MaxFrameBufferSize, PollFrequencyHz);
                }
            }
        }

        /// <summary>
        /// Stops and uninitializes the bound capturer and renderer.
        /// </summary>
        public void Unbind()
        {
            lock (this.bindLock)
            {
                if (this.capturer != null)
                {
                    IWPCapturer old = this.capturer;
                    this.capturer = null;
                    TryRun(old.Stop);
                    TryRun(old.UnInitialize);
                }

                if (this.renderer != null)
                {
                    IWPRenderer old = this.renderer;
                    this.renderer = null;
                    TryRun(old.Stop);
                    TryRun(old.UnInitialize);
                }
            }
        }

        #region IWPCapturerCb

        /// <summary>
        /// Takes the device's performance score (the loop has no use for it).
        /// </summary>
        /// <param name="score">Device score</param>
        public void SetDevicePerformance(int score)
        {
        }

        /// <summary>
        /// Keeps the layout of the frames that follow.
        /// </summary>
        /// <param name="cameraFormat">The camera's format</param>
        public void FormatChanged(CameraFormat cameraFormat)
        {
            lock (this.frameLock)
            {
                this.format = cameraFormat;
                this.hasFormat = cameraFormat.FrameWidth > 0 && cameraFormat.FrameHeight > 0;
                this.captured = null;
            }
        }

        /// <summary>
        /// Takes a captured frame: it becomes the renderer's next frame.
        /// </summary>
        /// <param name="frameData">Pointer to frame data</param>
        /// <param name="frameDataSize">Frame data size</param>
        /// <param name="frameInfo">Frame info (orientation)</param>
        public void FrameCaptured(IntPtr frameData, int frameDataSize, FrameInfo frameInfo)
        {
            lock (this.frameLock)
            {
                if (!this.hasFormat || frameData == IntPtr.Zero || frameDataSize < this.format.RequiredBufferSize)
                {
                    return;
                }

                if (this.captured == null || this.captured.Length != this.format.RequiredBufferSize)
                {
                    this.captured = new byte[this.format.RequiredBufferSize];
                }

                Marshal.Copy(frameData, this.captured, 0, this.captured.Length);

                int width = this.format.FrameWidth;
                int height = this.format.FrameHeight;
                if (this.frame == null || this.frame.Length != width * height * 4)
                {
                    this.frame = new byte[width * height * 4];
                }

                ConvertToBgra32(this.captured, this.format, this.frame);
                this.frameWidth = width;
                this.frameHeight = height;
                this.frameOrientation = frameInfo.Orientation;
                this.frameTimeStamp = Environment.TickCount;
                this.isNewFrame = true;
            }
        }

        #endregion

        #region IWPRendererCb

        /// <summary>
        /// Gives the renderer the last captured frame, if it has not had it yet.
        /// </summary>
        public void QueryFrame(
            IntPtr buffer,
            int bufferSize,
            out bool isFrameAvailable,
            out int orientation,
            out int timeStamp,
            out int actualSize,
            out int widthPixels,
            out int heightPixels)
        {
            isFrameAvailable = false;
            orientation = 0;
            timeStamp = 0;
            actualSize = 0;
            widthPixels = 0;
            heightPixels = 0;

            lock (this.frameLock)
            {
                if (!this.isNewFrame || buffer == IntPtr.Zero || bufferSize < this.frame.Length)
                {
                    return;
                }

                Marshal.Copy(this.frame, 0, buffer, this.frame.Length);
                this.isNewFrame = false;

                isFrameAvailable = true;
                orientation = this.frameOrientation;
                timeStamp = this.frameTimeStamp;
                actualSize = this.frame.Length;
                widthPixels = this.frameWidth;
                heightPixels = this.frameHeight;
            }
        }

        #endregion

        /// <summary>
        /// Converts a YCbCr 4:2:0 frame (BT.601, video range) to BGRA32.
        /// </summary>
        private static void ConvertToBgra32(byte[] source, CameraFormat format, byte[] target)
        {
            int t = 0;
            for (int y = 0; y < format.FrameHeight; y++)
            {
                int yRow = format.YOffset + y * format.YPitch;
                int cbRow = format.CbOffset + (y / 2) * format.CbPitch;
                int crRow = format.CrOffset + (y / 2) * format.CrPitch;
                for (int x = 0; x < format.FrameWidth; x++)
                {
                    int c = source[yRow + x * format.YXPitch] - 16;
                    int d = source[cbRow + (x / 2) * format.CbXPitch] - 128;
                    int e = source[crRow + (x / 2) * format.CrXPitch] - 128;

                    target[t++] = Clamp((298 * c + 516 * d + 128) >> 8);
                    target[t++] = Clamp((298 * c - 100 * d - 208 * e + 128) >> 8);
                    target[t++] = Clamp((298 * c + 409 * e + 128) >> 8);
                    target[t++] = 255;
                }
            }
        }

        private static byte Clamp(int value)
        {
            return (byte)(value < 0 ? 0 : (value > 255 ? 255 : value));
        }

        private static void TryRun(Action action)
        {
            try
            {
                action();
            }
            catch (InvalidOperationException)
            {
                // Already stopped or uninitialized by someone else.
            }
        }
    }
}
