using Microsoft.Devices;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Lets callers check for a camera type before starting a camera.
    /// </summary>
    public interface IPhotoCameraService
    {
        /// <summary>
        /// Returns a value indicating whether the specified type of photo camera is supported.
        /// </summary>
        /// <param name="type">The type of camera to check.</param>
        bool IsCameraTypeSupported(CameraType type);
    }
}
