// Stands in for Microsoft.Devices.YCbCrPixelLayout (Windows Phone 7.1): where the planes of a YCbCr preview frame lie in its buffer.
namespace Microsoft.Devices
{
    /// <summary>
    /// Describes the layout of a YCbCr preview buffer: offsets of the Y, Cb and Cr samples, the bytes between rows
    /// (pitch) and between neighbouring samples of a row (x-pitch).
    /// </summary>
    public sealed class YCbCrPixelLayout
    {
        /// <summary>Gets the size in bytes that a buffer needs to hold one frame.</summary>
        public int RequiredBufferSize { get; internal set; }

        /// <summary>Gets the offset of the first Y sample.</summary>
        public int YOffset { get; internal set; }

        /// <summary>Gets the bytes between two rows of Y samples.</summary>
        public int YPitch { get; internal set; }

        /// <summary>Gets the bytes between two Y samples of a row.</summary>
        public int YXPitch { get; internal set; }

        /// <summary>Gets the offset of the first Cb sample.</summary>
        public int CbOffset { get; internal set; }

        /// <summary>Gets the bytes between two rows of Cb samples.</summary>
        public int CbPitch { get; internal set; }

        /// <summary>Gets the bytes between two Cb samples of a row.</summary>
        public int CbXPitch { get; internal set; }

        /// <summary>Gets the offset of the first Cr sample.</summary>
        public int CrOffset { get; internal set; }

        /// <summary>Gets the bytes between two rows of Cr samples.</summary>
        public int CrPitch { get; internal set; }

        /// <summary>Gets the bytes between two Cr samples of a row.</summary>
        public int CrXPitch { get; internal set; }
    }
}
