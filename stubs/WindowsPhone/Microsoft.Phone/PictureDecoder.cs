// Stand-in for Microsoft.Phone.PictureDecoder: gives a blank bitmap of the JPEG's size (no pixels are decoded).
namespace Microsoft.Phone
{
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Decodes pictures.
    /// </summary>
    public static class PictureDecoder
    {
        /// <summary>
        /// Decodes a JPEG picture.
        /// </summary>
        /// <param name="source">The JPEG's bytes.</param>
        /// <returns>A bitmap of the picture's size.</returns>
        /// <exception cref="COMException">The bytes are not a JPEG.</exception>
        public static WriteableBitmap DecodeJpeg(Stream source)
        {
            int width;
            int height;
            if (!ReadJpegSize(source, out width, out height))
            {
                throw new COMException("The picture is not a JPEG.");
            }

            return new WriteableBitmap(width, height);
        }

        /// <summary>
        /// Reads a JPEG's size from its start-of-frame segment.
        /// </summary>
        /// <param name="source">The JPEG's bytes.</param>
        /// <param name="width">The picture's width.</param>
        /// <param name="height">The picture's height.</param>
        /// <returns>True if the bytes are a JPEG with a frame.</returns>
        private static bool ReadJpegSize(Stream source, out int width, out int height)
        {
            width = 0;
            height = 0;
            var reader = new BinaryReader(source);
            try
            {
                if (reader.ReadByte() != 0xFF || reader.ReadByte() != 0xD8)
                {
                    return false;
                }

                while (true)
                {
                    if (reader.ReadByte() != 0xFF)
                    {
                        return false;
                    }

                    byte marker = reader.ReadByte();
                    while (marker == 0xFF)
                    {
                        marker = reader.ReadByte();
                    }

                    if (marker == 0xD9 || marker == 0xDA)
                    {
                        return false;
                    }

                    int length = (reader.ReadByte() << 8) | reader.ReadByte();
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        reader.ReadByte();
                        height = (reader.ReadByte() << 8) | reader.ReadByte();
                        width = (reader.ReadByte() << 8) | reader.ReadByte();
                        return width > 0 && height > 0;
                    }

                    reader.ReadBytes(length - 2);
                }
            }
            catch (EndOfStreamException)
            {
                return false;
            }
        }
    }
}
