using System;
using System.Runtime.InteropServices;

namespace Cyvotra.Vpwp7.ComBridge
{
    /// <summary>
    /// WP implementation of IWPCapturer C++ class.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("52C50003-8260-4ebb-9C30-DCAE503CCAEB")]
    public interface IWPCapturer
    {
        /// <summary>
        /// Initializes the class.
        /// </summary>
        /// <param name="wpCaptureCb">The callback interface for asynchronous events</param>
        void Initialize(
            [In] IWPCapturerCb wpCaptureCb);


        /// <summary>
        /// Called when all references are released before deleting the object. The provider
        /// can use this to cleanup the resources used.
        /// </summary>
        void UnInitialize();

        /// <summary>
        /// Sets the current frame rate from Cyvotra client.
        /// All objects should try to maintain this frame rate.
        /// </summary>
        /// <param name="frameRate">The new rate</param>
        void SetFrameRate(
            [In] Int32 frameRate);

        /// <summary>
        /// Start the capture and begin generating frames
        /// </summary>
        void Start();

        /// <summary>
        /// Stop capturing and frame generation
        /// </summary>
        void Stop();
    }
}
