// Stand-in for Microsoft.Phone's System.Windows.Media.Imaging.Extensions: SaveJpeg writes a JPEG's header of the asked
// size (start of image, a baseline frame, end of image; no pixels), which the PictureDecoder stand-in reads back.
namespace System.Windows.Media.Imaging
{
    using System.IO;

    /// <summary>JPEG saving for bitmaps.</summary>
    public static class Extensions
    {
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            var bytes = new byte[]
            {
                0xFF, 0xD8,
                0xFF, 0xC0, 0x00, 0x11, 0x08,
                (byte)(targetHeight >> 8), (byte)targetHeight, (byte)(targetWidth >> 8), (byte)targetWidth,
                0x03, 0x01, 0x22, 0x00, 0x02, 0x11, 0x01, 0x03, 0x11, 0x01,
                0xFF, 0xD9,
            };
            targetStream.Write(bytes, 0, bytes.Length);
        }
    }
}
