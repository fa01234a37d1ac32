// Stands in for Microsoft.Devices.CameraType (Windows Phone 7.1): the phone's cameras.
namespace Microsoft.Devices
{
    /// <summary>
    /// The cameras of the phone.
    /// </summary>
    public enum CameraType
    {
        /// <summary>The camera on the back of the phone.</summary>
        Primary = 0,

        /// <summary>The camera on the front of the phone, facing the user.</summary>
        FrontFacing = 1
    }
}
