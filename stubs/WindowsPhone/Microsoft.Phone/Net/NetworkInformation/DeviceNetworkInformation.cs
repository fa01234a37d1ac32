// Stand-in for Microsoft.Phone.Net.NetworkInformation.DeviceNetworkInformation: the network is there unless the host
// says otherwise (PhoneStandIn.NetworkAvailable).
namespace Microsoft.Phone.Net.NetworkInformation
{
    using WindowsPhone;

    /// <summary>
    /// The phone's network state.
    /// </summary>
    public static class DeviceNetworkInformation
    {
        /// <summary>
        /// Gets a value indicating whether any network is available.
        /// </summary>
        public static bool IsNetworkAvailable
        {
            get { return PhoneStandIn.NetworkAvailable; }
        }
    }
}
