namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Class containing WP device specific capabilities information
    /// </summary>
    /// <remarks>This is a wrapper on WP7 diagonostic APIs. Unit tests cannot do IOCs and strongly boud dependencies on diognotics(static and non static functions) 
    /// caused races in tests. So to make things testable, a wrapper has been created</remarks>
    internal class DeviceCaps
    {
        /// <summary>
        /// Devices with this much memory or less are treated as low performance devices
        /// </summary>
        private const ulong LowMemoryThreshold = 268435456;

        /// <summary>
        /// Name of the hanset
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Manufacturer of the handset
        /// </summary>
        public string Manufacturer { get; private set; }

        /// <summary>
        /// Version of the WP OS
        /// </summary>
        public string OSVersion { get; private set; }

        /// <summary>
        /// Total memory in string format
        /// </summary>
        public string TotalMemory { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DeviceCaps class
        /// </summary>
        /// <param name="deviceName">Device Name</param>
        /// <param name="manufacturer">Device Manufacturer</param>
        /// <param name="osVersion">OS version int the Device</param>
        /// <param name="totalMemory">Total memory in the device</param>
        public DeviceCaps(string deviceName, string manufacturer, string osVersion, string totalMemory)
        {
            // Values are stored as given. GetPerformanceScore later parses TotalMemory, so it must
            // hold a decimal integer string.
            this.DeviceName = deviceName;
            this.Manufacturer = manufacturer;
            this.OSVersion = osVersion;
            this.TotalMemory = totalMemory;    
        }

        /// <summary>
        /// For a given device, retrieve the performance score
        /// </summary>
        /// <returns>Performance score as 0(low) or 1(High)</returns>
        public int GetPerformanceScore()
        {
            //
            // Performance Score 0 means low performance devices (e.g., Radar and WP7.1 256MB devices).
            // We should disable dynamic frame rate for these devices. Otherwise, the user experience would be impacted severely.
            //
            if (this.DeviceName.Contains("Radar") && this.Manufacturer.Contains("HTC"))
            {
                // Disable Dynamic Frame Rate for Radar
                return 0; 
            }

            // ulong.Parse throws on null, non-numeric, negative or too-large text. GetCurrent
            // fills TotalMemory from the numeric DeviceTotalMemory's ToString(), which parses
            // back.
            ulong totalMemory = ulong.Parse(this.TotalMemory);
            // Inclusive: 268435456 is 256 × 1024 × 1024, so a device reporting exactly 256 MB
            // scores 0 and one byte more scores 1.
            if (totalMemory <= LowMemoryThreshold)
            {
                // Disable Dynamic Frame Rate for 256MB devices
                return 0;
            }

            // The Radar check runs first, so it yields 0 whatever the memory size.
            return 1;
        }

        /// <summary>
        /// Retrieve the current instance of the device capabilties DTO
        /// </summary>
        /// <returns>Instance of the device capabilties</returns>
        public static DeviceCaps GetCurrent()
        {
            // None of these reads has a fallback. Any exception here propagates out of the
            // VideoController constructor.
            string deviceName = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceName").ToString();
            string deviceManufacturer = Microsoft.Phone.Info.DeviceExtendedProperties.GetValue("DeviceManufacturer").ToString();
            string firmwareVersion = Microsoft.Phone.Info.DeviceStatus.DeviceFirmwareVersion;
            string totalmemory = Microsoft.Phone.Info.DeviceStatus.DeviceTotalMemory.ToString();

            return new DeviceCaps(deviceName, deviceManufacturer, firmwareVersion, totalmemory);            
        }
    }
}
