// Stands in for Microsoft.Devices.PhotoCamera (Windows Phone 7.1): the camera's preview, a plain moving test pattern.
namespace Microsoft.Devices
{
    using System;

    /// <summary>
    /// The camera used for pictures and preview frames. The stand-in's preview is a plain test pattern of grey
    /// vertical bars that move a little to the right with each frame read, in YCbCr 4:2:0 with interleaved Cr and Cb
    /// samples after the Y plane (NV21).
    /// </summary>
    public class PhotoCamera : Camera
    {
        /// <summary>Pixels the pattern moves with each frame read.</summary>
        private const int Step = 8;

        /// <summary>Number of bars across the frame.</summary>
        private const int Bars = 8;

        private readonly object frameLock = new object();
        private int frameNumber;

        /// <summary>
        /// Initializes a new instance of the PhotoCamera class for the primary camera.
        /// </summary>
        public PhotoCamera()
            : this(CameraType.Primary)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PhotoCamera class.
        /// </summary>
        /// <param name="type">Which camera of the phone</param>
        public PhotoCamera(CameraType type)
            : base(type)
        {
            int ySize = PreviewWidth * PreviewHeight;
            this.YCbCrPixelLayout = new YCbCrPixelLayout
            {
                RequiredBufferSize = ySize + ySize / 2,
                YOffset = 0,
                YPitch = PreviewWidth,
                YXPitch = 1,
                CrOffset = ySize,
                CrPitch = PreviewWidth,
                CrXPitch = 2,
                CbOffset = ySize + 1,
                CbPitch = PreviewWidth,
                CbXPitch = 2
            };
        }

        /// <summary>
        /// Gets the layout of the buffer that <see cref="GetPreviewBufferYCbCr"/> fills.
        /// </summary>
        public YCbCrPixelLayout YCbCrPixelLayout { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the camera can focus automatically: the stand-in's can (and is always in focus).
        /// </summary>
        public bool IsFocusSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Focuses the camera: nothing to do for a test pattern.
        /// </summary>
        public void Focus()
        {
            this.CheckOpen();
        }

        /// <summary>
        /// Copies the current preview frame into the buffer, laid out as <see cref="YCbCrPixelLayout"/> says.
        /// </summary>
        /// <param name="pixelData">Buffer of at least YCbCrPixelLayout.RequiredBufferSize bytes</param>
        public void GetPreviewBufferYCbCr(byte[] pixelData)
        {
            if (pixelData == null)
            {
                throw new ArgumentNullException("pixelData");
            }

            YCbCrPixelLayout layout = this.YCbCrPixelLayout;
            if (pixelData.Length < layout.RequiredBufferSize)
            {
                throw new ArgumentException("The buffer is smaller than YCbCrPixelLayout.RequiredBufferSize.", "pixelData");
            }

            this.CheckOpen();

            int shift;
            lock (this.frameLock)
            {
                shift = (this.frameNumber++ * Step) % PreviewWidth;
            }

            int barWidth = PreviewWidth / Bars;
            byte[] row = new byte[PreviewWidth];
            for (int x = 0; x < PreviewWidth; x++)
            {
                int bar = ((x - shift + PreviewWidth) % PreviewWidth) / barWidth;
                row[x] = (byte)(16 + bar * 219 / (Bars - 1));
            }

            for (int y = 0; y < PreviewHeight; y++)
            {
                Buffer.BlockCopy(row, 0, pixelData, layout.YOffset + y * layout.YPitch, PreviewWidth);
            }

            int chromaStart = Math.Min(layout.CbOffset, layout.CrOffset);
            for (int i = chromaStart; i < layout.RequiredBufferSize; i++)
            {
                pixelData[i] = 128;
            }
        }

        /// <summary>
        /// Throws unless the camera has been opened and not released.
        /// </summary>
        private void CheckOpen()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (!this.IsOpen)
            {
                throw new InvalidOperationException("The camera is not initialized yet.");
            }
        }
    }
}
