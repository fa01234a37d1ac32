namespace Cyvotra.Vpwp7.UI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Microsoft.Devices;
    using Microsoft.Phone.Controls;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// The phone's camera as a video source. It opens the phone camera, and while it is capturing and the capturer
    /// proxy is running it reads preview frames at the proxy's frame rate and hands them to the proxy: first the
    /// camera's format (FormatChanged), then each frame (FrameCaptured).
    /// </summary>
    internal class VideoCamera : IVideoCamera
    {
        /// <summary>
        /// The capturer proxy that passes the frames on to the native side
        /// </summary>
        private readonly IVideoCapturerProxy capturerProxy;

        /// <summary>
        /// Guards the camera, the buffers and the capture timer
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Stop does not clear this field, so once set it keeps Initialize from running again on
        /// the same instance.
        /// </summary>
        private PhotoCamera camera;
        private Shape previewElement;
        private EventHandler<CameraStartedEventArgs> cameraStartedCallback;
        private Timer captureTimer;
        private byte[] previewBuffer;
        private FrameBuffer frameBuffer;
        private CameraFormat cameraFormat;
        private PageOrientation pageOrientation;
        private int pageOrientationOffset;
        private int startTicks;
        private bool started;

        /// <summary>
        /// Initializes a new instance of the VideoCamera class
        /// </summary>
        /// <param name="capturerProxy">Proxy that receives the captured frames</param>
        public VideoCamera(IVideoCapturerProxy capturerProxy)
        {
            Logger.Log(LogLevel.Api, "Enter");

            if (capturerProxy == null)
            {
                throw new ArgumentNullException("capturerProxy");
            }

            this.capturerProxy = capturerProxy;
            this.State = CameraStates.Stopped;

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Gets the current camera state
        /// </summary>
        public CameraStates State { get; private set; }

        /// <summary>
        /// Gets or sets the current page orientation; the orientation of the frames follows it.
        /// </summary>
        public PageOrientation PageOrientation
        {
            get
            {
                return this.pageOrientation;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.pageOrientation = value;
                    try
                    {
                        this.pageOrientationOffset = Utilities.CalculatePhoneOrientationOffset(value);
                    }
                    catch (ArgumentException)
                    {
                        // The orientation is stored but the offset stays at its previous value.
                        Logger.Log(LogLevel.Warning, "Unsupported page orientation {0}, keeping {1} degrees", value, this.pageOrientationOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the camera. The callback is called once the camera has started (or failed to start).
        /// </summary>
        /// <param name="previewRect">Place holder element for the viewfinder</param>
        /// <param name="cameraType">Camera to open</param>
        /// <param name="pageOrientation">Current page orientation</param>
        /// <param name="cameraStarted">Called when the camera has started or failed to start</param>
        public void Initialize(Shape previewRect, CameraType cameraType, PageOrientation pageOrientation, EventHandler<CameraStartedEventArgs> cameraStarted)
        {
            Logger.Log(LogLevel.Api, "Enter {0}", cameraType);

            lock (this.lockObject)
            {
                if (this.camera != null)
                {
                    throw new InvalidOperationException("The camera has already been initialized");
                }

                this.previewElement = previewRect;
                this.cameraStartedCallback = cameraStarted;
                // Goes through the property, re-entering the lock this thread already holds, so
                // the orientation offset is computed too.
                this.PageOrientation = pageOrientation;
                // Capturing is set before the camera opens. A Stop before Initialized fires turns
                // it to Stopped, which OnCameraInitialized checks.
                this.State = CameraStates.Capturing;
                this.camera = new PhotoCamera(cameraType);
                this.camera.Initialized += this.OnCameraInitialized;

                if (this.previewElement != null)
                {
                    VideoBrush viewfinderBrush = new VideoBrush();
                    viewfinderBrush.SetSource(this.camera);
                    this.previewElement.Fill = viewfinderBrush;
                }
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Stops capturing and releases the camera
        /// </summary>
        public void Stop()
        {
            Logger.Log(LogLevel.Api, "Enter");

            lock (this.lockObject)
            {
                // The timer is stopped before the camera and frameBuffer are disposed, so no frame
                // can read from them afterwards.
                this.State = CameraStates.Stopped;
                this.StopCapture();

                if (this.started)
                {
                    this.capturerProxy.StreamingStateChanged -= this.OnStreamingStateChanged;
                    this.capturerProxy.FrameRateChanged -= this.OnFrameRateChanged;
                    this.started = false;
                }

                if (this.camera != null)
                {
                    this.camera.Dispose();
                }

                if (this.frameBuffer != null)
                {
                    this.frameBuffer.Dispose();
                    this.frameBuffer = null;
                }

                this.previewBuffer = null;
                this.previewElement = null;
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Triggers autofocus on the phone's camera
        /// </summary>
        public void Focus()
        {
            lock (this.lockObject)
            {
                if (this.started && this.camera.IsFocusSupported)
                {
                    this.camera.Focus();
                }
            }
        }

        /// <summary>
        /// The phone camera has opened: take its format, follow the proxy and report the start.
        /// </summary>
        private void OnCameraInitialized(object sender, CameraOperationCompletedEventArgs e)
        {
            Logger.Log(LogLevel.Api, "Enter {0}", e.Succeeded);

            CameraStartedEventArgs args;
            lock (this.lockObject)
            {
                // Initialized is handled once; unhooking first keeps a later event from running
                // this again.
                this.camera.Initialized -= this.OnCameraInitialized;

                if (this.State == CameraStates.Stopped)
                {
                    // Stop was called before the camera had started.
                    this.camera.Dispose();
                    args = new CameraStartedEventArgs(false, null, null);
                }
                else if (!e.Succeeded)
                {
                    this.State = CameraStates.Stopped;
                    this.camera.Dispose();
                    args = new CameraStartedEventArgs(false, e.Exception, null);
                }
                else
                {
                    this.cameraFormat = CreateCameraFormat(this.camera);
                    this.previewBuffer = new byte[this.cameraFormat.RequiredBufferSize];
                    this.frameBuffer = new FrameBuffer((uint)this.cameraFormat.RequiredBufferSize);

                    // started marks that the proxy events are hooked. Stop unhooks only when it is
                    // set, and it is set only on success.
                    this.started = true;
                    this.capturerProxy.StreamingStateChanged += this.OnStreamingStateChanged;
                    this.capturerProxy.FrameRateChanged += this.OnFrameRateChanged;

                    // StreamingStateChanged reports only later changes, so a proxy that is already
                    // running must be started here.
                    if (this.capturerProxy.StreamingState == StreamingStates.Running)
                    {
                        this.StartCapture();
                    }

                    args = new CameraStartedEventArgs(true, null, this);
                }
            }

            // The callback runs after the lock is released, so its code does not hold up the timer
            // and the proxy events that wait on the lock.
            if (this.cameraStartedCallback != null)
            {
                this.cameraStartedCallback(this, args);
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Captures while the proxy runs, pauses while it does not.
        /// </summary>
        private void OnStreamingStateChanged(object sender, StreamingStateEventArgs e)
        {
            Logger.Log(LogLevel.Info, "Capturer streaming state {0} -> {1}", e.OldState, e.NewState);

            lock (this.lockObject)
            {
                if (e.NewState == StreamingStates.Running)
                {
                    this.StartCapture();
                }
                else
                {
                    this.StopCapture();
                }
            }
        }

        /// <summary>
        /// Captures at the proxy's new frame rate.
        /// </summary>
        private void OnFrameRateChanged(object sender, FrameRateChangedEventArgs e)
        {
            Logger.Log(LogLevel.Info, "Capturer frame rate {0} -> {1}", e.OldFrameRate, e.NewFrameRate);

            lock (this.lockObject)
            {
                // Without a timer there is nothing to retune; StartCapture reads the current rate
                // when capture begins.
                if (this.captureTimer != null)
                {
                    int period = GetFramePeriod(e.NewFrameRate);
                    // The next frame comes one new period from now, not immediately.
                    this.captureTimer.Change(period, period);
                }
            }
        }

        /// <summary>
        /// Sends the format and starts reading frames at the proxy's frame rate. Called under the lock.
        /// </summary>
        private void StartCapture()
        {
            // A repeated Running notice, a stopped camera or a camera that has not opened yet does
            // nothing here.
            if (this.State != CameraStates.Capturing || !this.started || this.captureTimer != null)
            {
                return;
            }

            // The format goes to the proxy before the first frame, again on every restart. With a
            // due time of 0 the first frame is read right away.
            this.capturerProxy.FormatChanged(this.cameraFormat);
            this.startTicks = System.Environment.TickCount;

            int period = GetFramePeriod(this.capturerProxy.FrameRate);
            this.captureTimer = new Timer(this.CaptureFrame, null, 0, period);
        }

        /// <summary>
        /// Stops reading frames. Called under the lock.
        /// </summary>
        private void StopCapture()
        {
            if (this.captureTimer != null)
            {
                this.captureTimer.Dispose();
                this.captureTimer = null;
            }
        }

        /// <summary>
        /// Reads one preview frame and hands it to the proxy.
        /// </summary>
        private void CaptureFrame(object state)
        {
            // Timer callbacks run on pool threads. If the lock is held by the previous frame, a
            // state change or Stop, this tick is dropped instead of queued, so a slow frame lowers
            // the rate rather than piling up callbacks.
            if (!Monitor.TryEnter(this.lockObject))
            {
                // The previous frame or a state change is still being handled: skip this one.
                return;
            }

            try
            {
                // A tick that was already queued may still run after StopCapture or Stop disposed
                // the timer. The null timer and the state check make it return without touching
                // the camera or buffers.
                if (this.captureTimer == null || this.State != CameraStates.Capturing)
                {
                    return;
                }

                this.camera.GetPreviewBufferYCbCr(this.previewBuffer);
                // previewBuffer and frameBuffer are both sized from RequiredBufferSize, so this
                // copy fits. The same native buffer is reused every tick, so the next frame
                // overwrites what the proxy was given.
                Marshal.Copy(this.previewBuffer, 0, this.frameBuffer.Pointer, this.previewBuffer.Length);

                Frame frame = new Frame(
                    this.cameraFormat.FrameWidth,
                    this.cameraFormat.FrameHeight,
                    ColorFormats.NV21,
                    this.frameBuffer,
                    (uint)this.previewBuffer.Length,
                    this.GetFrameOrientation(),
                    System.Environment.TickCount - this.startTicks);

                this.capturerProxy.FrameCaptured(frame);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Error, "Capturing a frame failed: {0}", ex.Message);
            }
            finally
            {
                Monitor.Exit(this.lockObject);
            }
        }

        /// <summary>
        /// Orientation of the frames: the sensor's orientation corrected by the page's (mirrored for the front camera).
        /// </summary>
        private int GetFrameOrientation()
        {
            int sensor = (int)this.camera.Orientation;
            // The front camera is mirrored, so the page offset is added instead of subtracted. For
            // example, sensor 90 and offset 90 give 0 on the back camera and 180 on the front.
            int degrees = this.camera.CameraType == CameraType.FrontFacing
                ? sensor + this.pageOrientationOffset
                : sensor - this.pageOrientationOffset;

            return Utilities.OrientationDegrees0To360(degrees);
        }

        /// <summary>
        /// Milliseconds between frames for a frame rate
        /// </summary>
        private static int GetFramePeriod(int frameRate)
        {
            // Whole milliseconds, rounded down. For example, 30 fps gives 33 ms (about 30.3 fps),
            // and 0 or a negative rate counts as 1, giving 1000 ms.
            return 1000 / Math.Max(1, frameRate);
        }

        /// <summary>
        /// Describes the camera's preview frames
        /// </summary>
        private static CameraFormat CreateCameraFormat(PhotoCamera camera)
        {
            YCbCrPixelLayout layout = camera.YCbCrPixelLayout;

            CameraFormat format;
            format.CbOffset = layout.CbOffset;
            format.CbPitch = layout.CbPitch;
            format.CbXPitch = layout.CbXPitch;
            format.CrOffset = layout.CrOffset;
            format.CrPitch = layout.CrPitch;
            format.CrXPitch = layout.CrXPitch;
            format.RequiredBufferSize = layout.RequiredBufferSize;
            format.YOffset = layout.YOffset;
            format.YPitch = layout.YPitch;
            format.YXPitch = layout.YXPitch;
            // The preview resolution is truncated to whole pixels.
            format.FrameWidth = (int)camera.PreviewResolution.Width;
            format.FrameHeight = (int)camera.PreviewResolution.Height;

            return format;
        }
    }
}
