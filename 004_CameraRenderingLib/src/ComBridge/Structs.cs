using System;

namespace Cyvotra.Vpwp7.ComBridge
{
    /// <summary>
    /// Describes the format of the captured frames
    /// </summary>
    public struct CameraFormat
    {
        /// <summary>
        /// Keep these Int32 fields in this order: the struct travels by value through the COM
        /// FormatChanged callback.
        /// </summary>
        public Int32 CbOffset;
        public Int32 CbPitch;
        public Int32 CbXPitch;
        public Int32 CrOffset;
        public Int32 CrPitch;
        public Int32 CrXPitch;
        public Int32 RequiredBufferSize;
        public Int32 YOffset;
        public Int32 YPitch;
        public Int32 YXPitch;
        public Int32 FrameWidth;
        public Int32 FrameHeight;
    }

    /// <summary>
    /// Frame information from a particular frame
    /// </summary>
    public struct FrameInfo
    {
        /// <summary>
        /// Also passed by value through COM, with every FrameCaptured call.
        /// </summary>
        public Int32 Orientation;
    }
}
