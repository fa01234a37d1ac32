// Stand-in for Microsoft.Devices.Environment: the stand-in is a phone (DeviceType.Device), so the real services run.
namespace Microsoft.Devices
{
    /// <summary>
    /// What the app runs on.
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Gets what the app runs on: a phone.
        /// </summary>
        public static DeviceType DeviceType
        {
            get { return DeviceType.Device; }
        }
    }
}
