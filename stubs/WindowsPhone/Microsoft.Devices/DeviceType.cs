// Stand-in for Microsoft.Devices.DeviceType: whether the app runs on a phone or the emulator.
namespace Microsoft.Devices
{
    /// <summary>
    /// Whether the app runs on a phone or the emulator.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>The emulator.</summary>
        Emulator = 0,

        /// <summary>A phone.</summary>
        Device = 1,
    }
}
