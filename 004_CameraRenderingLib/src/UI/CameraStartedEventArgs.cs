using System;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Contains information describing a CameraStarted event.
    /// </summary>
    public class CameraStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Initialized a new instance of the CameraStartedEventArgs class.
        /// </summary>
        /// <param name="succeeded">Indicats whether the camera started successfully.</param>
        /// <param name="exception">Contains error information if the camera failed to start.</param>
        /// <param name="videoCamera">The new camera.</param>
        public CameraStartedEventArgs(bool succeeded, Exception exception, IVideoCamera videoCamera)
        {
            // Logger has no letter for LogLevel.Api, so these Enter/Exit calls write nothing.
            Logger.Log(ComBridge.LogLevel.Api, "Enter");

            // Nothing here ties Exception to Succeeded. Callers must pass an exception only when
            // starting failed.
            this.Exception = exception;
            this.Succeeded = succeeded;
            this.VideoCamera = videoCamera;

            Logger.Log(ComBridge.LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Contains error information if the camera failed to start.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Indicates whether the camera started successfully.
        /// </summary>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// The new camera.
        /// </summary>
        public IVideoCamera VideoCamera { get; private set; }
    }
}
