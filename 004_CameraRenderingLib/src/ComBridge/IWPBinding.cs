namespace Cyvotra.Vpwp7.ComBridge
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Used by the WP code setup the WP to *Native* implementations of
    /// IWPCapture, IWPRenderer and IWPLogger.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C7B40AA3-69A6-4876-96BB-E8594F389EAB")]
    public interface IWPBinding
    {
        /// <summary>
        /// Binds the native IWPCapturer and IWPRenderer interfaces with their managed counter part.
        /// </summary>
        /// <param name="wpCapturer">Managed implementation of WPCapture</param>
        /// <param name="wpRenderer">Managed implementation of WPRenderer</param>
        void SetBindings(
            [In] IWPCapturer wpCapturer,
            [In] IWPRenderer wpRenderer);

        /// <summary>
        /// Returns the interface to the managed implementation of IWPLogger
        /// </summary>
        /// <param name="wpLogger">IWPLogger</param>
        void GetLogger(out IWPLogger wpLogger);

        /// <summary>
        /// Provides the File path in isolated storage where files can be written
        /// </summary>
        /// <param name="isolatedStoragePath">Full path in Isolated storage</param>
        /// <param name="nbrChars">number of chars per buffer (should be 512)</param>
        void SetIsolatedStoragePath(
            [In] String isolatedStoragePath,
            [In] Int32 nbrChars);
    }
}
