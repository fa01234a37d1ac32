namespace Cyvotra.Vpwp7.ComBridge
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Implented by the proxy to receive callback events.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("1638E274-D824-44b1-9ECC-F6842B1E847E")]
    public interface IWPRendererCb
    {
        /// <summary>
        /// Query the Cyvotra client for a frame to be rendered by the renderer. The very
        /// first frame is always a black frame. Renderer should call this as many times as
        /// needed to keep up with the frame rate desired. Typically 30 fps.
        /// </summary>
        /// <param name="buffer">A buffer of min size bytes large to receive the frame</param>
        /// <param name="bufferSize">Buffer size pointer to IWPRenderer::Start</param>
        /// <param name="isFrameAvailable">Set to False if no new frame, True if frameData has valid data</param>
        /// <param name="orientation">Frame orientation</param>
        /// <param name="timeStamp">Time stamp in milliseconds (from some zero based epoch)</param>
        /// <param name="actualSize">Actual frame data size</param>
        /// <param name="widthPixels">Width of the returned frame in pixels</param>
        /// <param name="heightPixels">Height of the returned frame in pixels</param>
        void QueryFrame(
            [In] IntPtr buffer,
            [In] Int32 bufferSize,
            out bool isFrameAvailable,
            out Int32 orientation,
            out Int32 timeStamp,
            out Int32 actualSize,
            out Int32 widthPixels,
            out Int32 heightPixels);
    }
}
