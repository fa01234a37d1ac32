/*
 * Answers whether the device supports a given camera type by forwarding to the platform's static
 * Camera check.
 */
using Microsoft.Devices;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public class PhotoCameraService : IPhotoCameraService
    {
        public bool IsCameraTypeSupported(CameraType type)
        {
            return Camera.IsCameraTypeSupported(type);
        }
    }
}
