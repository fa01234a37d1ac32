namespace Cyvotra.Vpwp7.ComBridge
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Logger interface to be implemented by the client
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("190D97A3-1E71-4242-BA21-854FA1F94762")]
    public interface IWPLogger
    {
        /// <summary>
        /// This function is called by IWPRenderer to only log messages if the log level is
        /// active. This helps avoid any formatting operations if the particular log level
        /// is turned off.
        /// </summary>
        /// <param name="level">Log level to be tested</param>
        /// <param name="isActive">Set on return if the passed log level is active</param>
        void IsLogLevelActive(
            [In] LogLevel level,
            out bool isActive);

        /// <summary>
        /// Used by IWPRenderer to log a message.
        /// </summary>
        /// <param name="msg">Message to be logged</param>
        /// <param name="stringLength">Length of the message</param>
        void Log(
            [In] String msg,
            [In] Int32 stringLength);

        /// <summary>
        /// Used by the IWPRenderer to record assertion records.
        /// </summary>
        /// <param name="msg">Assertion failure message</param>
        /// <param name="stringLength">Length of the message</param>
        void LogAssert(
            [In] String msg,
            [In] Int32 stringLength);
    }
}
