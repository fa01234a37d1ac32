// Stands in for the native engine's video logger (the IWPLogger that the video binding gives): writes to the trace.
namespace SkyLibInterop.Video
{
    using System.Diagnostics;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// Logs the video library's messages to the trace, for the levels that are active.
    /// </summary>
    public class WPLogger : IWPLogger
    {
        /// <summary>
        /// Initializes a new instance of the WPLogger class: errors, warnings and fatal errors are active.
        /// </summary>
        public WPLogger()
        {
            this.ActiveLevels = LogLevel.Error | LogLevel.Warning | LogLevel.Fatal;
        }

        /// <summary>
        /// Gets or sets the levels that are logged (flags).
        /// </summary>
        public LogLevel ActiveLevels { get; set; }

        /// <summary>
        /// Tells whether a level is logged.
        /// </summary>
        /// <param name="level">Log level to be tested</param>
        /// <param name="isActive">True if it is logged</param>
        public void IsLogLevelActive(LogLevel level, out bool isActive)
        {
            isActive = (this.ActiveLevels & level) != 0;
        }

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="msg">Message</param>
        /// <param name="stringLength">Length of the message</param>
        public void Log(string msg, int stringLength)
        {
            Trace.WriteLine(msg, "Video");
        }

        /// <summary>
        /// Logs an assertion failure.
        /// </summary>
        /// <param name="msg">Assertion failure message</param>
        /// <param name="stringLength">Length of the message</param>
        public void LogAssert(string msg, int stringLength)
        {
            Trace.WriteLine("ASSERT " + msg, "Video");
        }
    }
}
