// Stand-in for Microsoft.Devices.VibrateController: inert (the stand-in phone does not vibrate).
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
        /// Vibrates for a while (does nothing).
        /// </summary>
        /// <param name="duration">How long to vibrate.</param>
        public void Start(TimeSpan duration)
        {
        }
    }
}
