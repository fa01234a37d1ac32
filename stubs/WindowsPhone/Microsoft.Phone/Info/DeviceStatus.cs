// Stand-in for Microsoft.Phone.Info.DeviceStatus: fixed values of a plain phone with no hardware keyboard.
namespace Microsoft.Phone.Info
{
    /// <summary>
    /// The phone's status values.
    /// </summary>
    public static class DeviceStatus
    {
        /// <summary>
        /// Gets a value indicating whether the phone has a hardware keyboard (it has not).
        /// </summary>
        public static bool IsKeyboardPresent
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the hardware keyboard is slid out (it is not).
        /// </summary>
        public static bool IsKeyboardDeployed
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the phone's firmware version.
        /// </summary>
        public static string DeviceFirmwareVersion
        {
            get { return "2175.2.0.0"; }
        }

        /// <summary>
        /// Gets the phone's memory in bytes (512 MB).
        /// </summary>
        public static long DeviceTotalMemory
        {
            get { return 536870912L; }
        }
    }
}
