using System;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Carries the frame rate before and after a change. The values are stored as given, without
    /// checks.
    /// </summary>
    internal class FrameRateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="oldFrameRate">The previous frame rate.</param>
        /// <param name="newFrameRate">The new frame rate.</param>
        public FrameRateChangedEventArgs(int oldFrameRate, int newFrameRate)
        {
            // Api-level messages have no letter in Logger.Log, so nothing is written here.
            Logger.Log(ComBridge.LogLevel.Api, "Enter");

            this.OldFrameRate = oldFrameRate;
            this.NewFrameRate = newFrameRate;

            Logger.Log(ComBridge.LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Gets the previous frame rate.
        /// </summary>
        /// <value>
        /// The previous frame rate.
        /// </value>
        public int OldFrameRate { get; private set; }
        /// <summary>
        /// Gets the new frame rate.
        /// </summary>
        /// <value>
        /// The new frame rate.
        /// </value>
        public int NewFrameRate { get; private set; }
    }
}
