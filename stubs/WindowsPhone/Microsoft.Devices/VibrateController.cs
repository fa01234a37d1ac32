// Stand-in for Microsoft.Devices.VibrateController: the phone's host is told that the phone vibrates.
namespace Microsoft.Devices
{
    using System;

    /// <summary>
    /// The phone's vibration motor.
    /// </summary>
    public sealed class VibrateController
    {
        private static readonly VibrateController defaultController = new VibrateController();

        private VibrateController()
        {
        }

        /// <summary>
        /// Gets the phone's vibration motor.
        /// </summary>
        public static VibrateController Default
        {
            get { return defaultController; }
        }

        /// <summary>
        /// Vibrates for a while (the host shows it).
        /// </summary>
        /// <param name="duration">How long to vibrate.</param>
        public void Start(TimeSpan duration)
        {
            WindowsPhone.PhoneStandIn.Vibrated(duration);
        }
    }
}
