// Stands in for Microsoft.Devices.CameraOperationCompletedEventArgs (Windows Phone 7.1): the outcome of opening the camera.
namespace Microsoft.Devices
{
    using System;

    /// <summary>
    /// Tells whether a camera operation (here: opening the camera) succeeded.
    /// </summary>
    public class CameraOperationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CameraOperationCompletedEventArgs class.
        /// </summary>
        /// <param name="succeeded">Whether the operation succeeded</param>
        /// <param name="exception">The error, if it failed</param>
        public CameraOperationCompletedEventArgs(bool succeeded, Exception exception)
        {
            this.Succeeded = succeeded;
            this.Exception = exception;
        }

        /// <summary>
        /// Gets a value indicating whether the operation succeeded.
        /// </summary>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// Gets the error if the operation failed, else null.
        /// </summary>
        public Exception Exception { get; private set; }
    }
}
