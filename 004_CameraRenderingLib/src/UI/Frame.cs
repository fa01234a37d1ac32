/*
 * Immutable description of one video frame: its size, pixel format, buffer, byte size, orientation
 * and timestamp, all fixed by the constructor.
 */
using System;

namespace Cyvotra.Vpwp7.UI
{
    internal class Frame
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public ColorFormats Format { get; private set; }
        public FrameBuffer Buffer { get; private set; }
        public UInt32 Size { get; private set; }
        public int Orientation { get; private set; }
        public int Timestamp { get; private set; }

        /// <summary>
        /// Values are stored exactly as given; Size is not checked against Width, Height, Format or
        /// Buffer.
        /// </summary>
        public Frame(int width, int height, ColorFormats format, FrameBuffer buffer, UInt32 size,
                        int orientation, int timestamp)
        {
            this.Width = width;
            this.Height = height;
            this.Format = format;
            this.Buffer = buffer;
            this.Size = size;
            this.Orientation = orientation;
            this.Timestamp = timestamp;
        }
    }
}
