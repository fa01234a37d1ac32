// Stands in for Microsoft.Devices.Camera (Windows Phone 7.1): the phone's camera device, opened on a thread of its own.
namespace Microsoft.Devices
{
    using System;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// A camera of the phone. The stand-in phone has a back and a front camera; each gives a preview of a fixed size.
    /// The device opens when the first handler is added to <see cref="Initialized"/>, and reports on a thread of its own.
    /// </summary>
    public abstract class Camera : IDisposable
    {
        /// <summary>Width in pixels of the preview frames.</summary>
        internal const int PreviewWidth = 640;

        /// <summary>Height in pixels of the preview frames.</summary>
        internal const int PreviewHeight = 480;

        private readonly object lockObject = new object();
        private EventHandler<CameraOperationCompletedEventArgs> initialized;
        private bool opening;

        /// <summary>
        /// Initializes a new instance of the Camera class.
        /// </summary>
        /// <param name="cameraType">Which camera of the phone</param>
        protected Camera(CameraType cameraType)
        {
            this.CameraType = cameraType;
        }

        /// <summary>
        /// Raised when the camera has been opened (or failed to open).
        /// </summary>
        public event EventHandler<CameraOperationCompletedEventArgs> Initialized
        {
            add
            {
                lock (this.lockObject)
                {
                    this.initialized += value;
                    if (!this.opening && !this.IsDisposed)
                    {
                        this.opening = true;
                        ThreadPool.QueueUserWorkItem(state => this.Open());
                    }
                }
            }

            remove
            {
                lock (this.lockObject)
                {
                    this.initialized -= value;
                }
            }
        }

        /// <summary>
        /// Gets which camera of the phone this is.
        /// </summary>
        public CameraType CameraType { get; private set; }

        /// <summary>
        /// Gets the angle in degrees by which the sensor is turned against the phone's portrait orientation.
        /// </summary>
        public double Orientation
        {
            get { return this.CameraType == CameraType.FrontFacing ? 270 : 90; }
        }

        /// <summary>
        /// Gets the size of the preview frames.
        /// </summary>
        public Size PreviewResolution
        {
            get { return new Size(PreviewWidth, PreviewHeight); }
        }

        /// <summary>
        /// Gets a value indicating whether the camera has been opened and not yet released.
        /// </summary>
        protected bool IsOpen { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the camera has been released.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>
        /// Tells whether the phone has a camera of the given type: the stand-in phone has both.
        /// </summary>
        /// <param name="type">Camera type</param>
        /// <returns>True for Primary and FrontFacing</returns>
        public static bool IsCameraTypeSupported(CameraType type)
        {
            return type == CameraType.Primary || type == CameraType.FrontFacing;
        }

        /// <summary>
        /// Releases the camera.
        /// </summary>
        public void Dispose()
        {
            lock (this.lockObject)
            {
                this.IsDisposed = true;
                this.IsOpen = false;
            }
        }

        /// <summary>
        /// Opens the device and reports to the Initialized handlers.
        /// </summary>
        private void Open()
        {
            EventHandler<CameraOperationCompletedEventArgs> handlers;
            CameraOperationCompletedEventArgs args;
            lock (this.lockObject)
            {
                if (this.IsDisposed)
                {
                    args = new CameraOperationCompletedEventArgs(false, new ObjectDisposedException(this.GetType().Name));
                }
                else
                {
                    this.IsOpen = true;
                    args = new CameraOperationCompletedEventArgs(true, null);
                }

                handlers = this.initialized;
            }

            if (handlers != null)
            {
                handlers(this, args);
            }
        }
    }
}
