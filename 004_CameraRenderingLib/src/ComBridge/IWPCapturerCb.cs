using System;
using System.Runtime.InteropServices;

namespace Cyvotra.Vpwp7.ComBridge
{
    /// <summary>
    /// Callback interface for IWPCapturer
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("01761DE3-832E-46ff-ABB6-5EC27E58B39C")]
    public interface IWPCapturerCb
    {
        /// <summary>
        /// Called to indicate the normalized performance of the device.
        /// 
        /// Cyvotra client can use this to limit all videos to this score.
        /// </summary>
        /// <param name="score">Device score in light of client performance</param>
        void SetDevicePerformance(
            [In] Int32 score);

        /// <summary>
        /// Called by IWPCapturer before it returns the first frame and whenever the format of
        /// the video has changed for some reason.
        /// 
        /// This gives the client the opportunity to allocate memory for the frames efficiently.
        /// </summary>
        /// <param name="cameraFormat"></param>
        void FormatChanged(
            [In] CameraFormat cameraFormat);

        /// <summary>
        /// Called when a a frame is captured
        /// </summary>
        /// <param name="frameData">Pointer to frame data</param>
        /// <param name="frameDataSize">Frame data size</param>
        /// <param name="frameInfo">frame info (e.g. orientation)</param>
        void FrameCaptured(
            [In] IntPtr frameData,
            [In] Int32 frameDataSize,
            [In] FrameInfo frameInfo);
    }
}
