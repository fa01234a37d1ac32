namespace Cyvotra.Vpwp7.UI
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Devices;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// VideoController that can start camera and renderer.
    /// </summary>
    internal class VideoController : IVideoController
    {
        /// <summary>
        /// Weak references: a collected camera or renderer counts as gone for the one-instance
        /// checks below.
        /// </summary>
        private WeakReference capturer;
        private WeakReference renderer;
        private IVideoCapturerProxy captureProxy;
        private IVideoRendererProxy rendererProxy;

        /// <summary>
        /// Initializes a new instance of the VideoController class
        /// </summary>
        public VideoController()
        {
            Logger.Log(LogLevel.Api, "Called");

            // Device info is read once per controller, so the performance score is fixed for its
            // lifetime.
            DeviceCaps caps = DeviceCaps.GetCurrent();
            Logger.Log(LogLevel.Info, "Detected Device:{0} Manufacturer:{1}  OS:{2} Total memory:{3}", caps.DeviceName, caps.Manufacturer, caps.OSVersion, caps.TotalMemory);

            // Every VideoCamera from StartCamera shares this one proxy. InitializeWPBinding hands
            // the same proxies to WPBindingManager.
            this.captureProxy = new VideoCapturerProxy(caps);
            this.rendererProxy = new VideoRendererProxy();
        }

        /// <summary>
        /// Gets a list of all the camera types currently supported
        /// </summary>        
        public IList<CameraType> CameraTypesAvailable
        {
            get
            {
                Logger.Log(LogLevel.Api, "Enter");

                List<CameraType> camTypes = new List<CameraType>();

                // Every CameraType value is probed. A new list is returned each call, empty when
                // no type is supported.
                IEnumerable<CameraType> allTypes = Utilities.GetEnumValues<CameraType>();
                foreach (CameraType val in allTypes)
                {
                    if (Microsoft.Devices.Camera.IsCameraTypeSupported(val))
                    {
                        camTypes.Add(val);
                    }
                }

                Logger.Log(LogLevel.Api, "Exit");
                return camTypes;
            }
        }

        /// <summary>
        /// Start camera in the specified uiElement
        /// </summary>
        /// <param name="type">Camera type (e.g. front, back)</param>
        /// <param name="uiElement">Rectangle for camera preview</param>
        /// <param name="pageOrientation">Current page orientation</param>
        public void StartCamera(CameraType type, System.Windows.Shapes.Shape uiElement, Microsoft.Phone.Controls.PageOrientation pageOrientation)
        {
            Logger.Log(LogLevel.Api, "Enter");

            // Check if a VideoCamera is already alive
            if (this.capturer != null && capturer.IsAlive && (capturer.Target as IVideoCamera).State != CameraStates.Stopped)
            {
                // Only a live camera not in Stopped blocks. A Stopped or collected one is
                // replaced.
                throw new InvalidOperationException("Only one VideoCamera object can be alive at the same time. Ensure you stop and disposed the previous instance first");
            }

            // The new instance is recorded before Initialize completes, so it is what the next
            // call checks even if its start later fails.
            VideoCamera videoCamera = new VideoCamera(this.captureProxy);
            this.capturer = new WeakReference(videoCamera);
            videoCamera.Initialize(uiElement, type, pageOrientation, (obj, args) =>
            {
                // -1 marks "no camera instance" in the log. Real tokens are instance hash codes.
                int cameraToken = -1;
                // args.VideoCamera is null if VideoCamera.Stop() was called without CameraStarted event is called (i.e. the camera hasn't started yet)
                if (args.VideoCamera != null)
                {
                    cameraToken = args.VideoCamera.GetHashCode();
                }

                // Subscribers are read when the callback fires, not when StartCamera was called.
                // Unsubscribing in between takes the else branch.
                if (this.CameraStarted != null)
                {
                    Logger.Log(LogLevel.Info, "CameraStarted event called for camera instance: {0}", cameraToken);
                    this.CameraStarted(this, args);
                }
                else
                {
                    //
                    // The event has been cleared in the short time during Stop API
                    // To workaround a known race condition issue with PDL camera, we will close the camera instance
                    //
                    Logger.Log(LogLevel.Error, "CameraStarted event is null on StartCamera callback. Stopping the camera...camera instance: {0}", cameraToken);
                    // Only a camera that actually started is stopped. A failed or cancelled start
                    // leaves nothing to stop.
                    if (args.Succeeded && args.VideoCamera != null)
                    {
                        args.VideoCamera.Stop();
                    }
                }
            });

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Raised when camera has started.
        /// </summary>
        public event EventHandler<CameraStartedEventArgs> CameraStarted;

        /// <summary>
        /// Start Render operations
        /// </summary>
        /// <param name="IsVisible">Initial Visibility</param>
        /// <param name="DisplayRegion">Region in which the video is displayed when IsVisible is true</param>
        public void StartRenderer(Rectangle DisplayRegion, System.Windows.Media.Stretch StretchMode, bool IsVisible)
        {
            Logger.Log(LogLevel.Api, "Enter");

            // Check if a VideoRenderer is already alive
            if (this.renderer != null && renderer.IsAlive && (renderer.Target as IVideoRenderer).State != RendererStates.Stopped )
            {
                throw new InvalidOperationException("Only one VideoRenderer object can be alive at the same time. Ensure you disposed the previous instance first");
            }

            VideoRenderer currentRenderer = new VideoRenderer(this.rendererProxy);
            this.renderer = new WeakReference(currentRenderer);
            // These are set before RendererStarted fires, so handlers see the requested
            // visibility, region and stretch.
            currentRenderer.IsVisible = IsVisible;
            currentRenderer.DisplayRegion = DisplayRegion;
            currentRenderer.StretchMode = StretchMode;

            // Fire RendererStarted with Success status as StartRenderer hasn't any failure path
            if (this.RendererStarted != null)
            {
                Logger.Log(LogLevel.Info, "RendererStarted event fired for renderer instance: {0}", currentRenderer.GetHashCode());
                // Raised synchronously on the caller's thread before StartRenderer returns.
                this.RendererStarted(this, new RendererStartedEventArgs(true, null, currentRenderer));
            }
            else
            {
                //
                // The event has been cleared in the short time during Stop API, so we stop the renderer instance
                //
                Logger.Log(LogLevel.Error, "RendererStarted event is null on StartRenderer callback. Stopping the renderer... renderer instance: {0}", currentRenderer.GetHashCode());
                // The stopped renderer stays referenced, but being Stopped it does not block the
                // next StartRenderer.
                currentRenderer.Stop();
            }

            Logger.Log(LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Raised when renderer has started.
        /// </summary>
        public event EventHandler<RendererStartedEventArgs> RendererStarted;

        /// <summary>
        /// Initialize WP binding
        /// </summary>
        /// <param name="wpBinding">iWPBinding instance</param>
        public void InitializeWPBinding(object wpBinding)
        {
            // VideoCapturerProxy implements IWPCapturer, so the first cast always yields the
            // proxy.
            WPBindingManager.Instance.SetWPBinding(wpBinding, this.captureProxy as IWPCapturer, this.rendererProxy as IWPRenderer);
        }
    }
}
