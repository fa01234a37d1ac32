// Stand-in glue of the phone platform for the devices part: what the phone's host sets for the device.
// Not part of the Windows Phone API.
namespace WindowsPhone
{
    /// <summary>
    /// The host's settings for the phone's devices.
    /// </summary>
    public static partial class PhoneStandIn
    {
        private static volatile bool networkAvailable = true;

        /// <summary>
        /// Gets or sets a value indicating whether the phone has a network (DeviceNetworkInformation.IsNetworkAvailable); true by default.
        /// </summary>
        public static bool NetworkAvailable
        {
            get { return networkAvailable; }
            set { networkAvailable = value; }
        }
    }
}
