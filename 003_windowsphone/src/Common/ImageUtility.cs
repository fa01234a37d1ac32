using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Cyvotra.Common
{
    /// <summary>
    /// Converts images (avatars, pictures) between encoded bytes and image sources.
    /// </summary>
    public static class ImageUtility
    {
        /// <summary>
        /// Makes an image from encoded image bytes (JPEG or PNG).
        /// </summary>
        /// <param name="data">The bytes.</param>
        /// <returns>The image, or null if there are no bytes or they are not an image.</returns>
        public static ImageSource ConvertByteArrayToImage(byte[] data)
        {
            // Null or empty bytes give null without logging; bytes that fail to decode give null
            // after logging below.
            if (data == null || data.Length == 0)
            {
                return null;
            }

            try
            {
                var image = new BitmapImage();
                // Decoding failures thrown here are caught below and turn into a null result.
                image.SetSource(new MemoryStream(data));
                return image;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
                return null;
            }
        }

        /// <summary>
        /// Encodes an image as JPEG at the given size.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="width">Width of the encoded image.</param>
        /// <param name="height">Height of the encoded image.</param>
        /// <param name="quality">JPEG quality, 0 to 100.</param>
        /// <returns>The JPEG bytes, or null if the image cannot be encoded.</returns>
        public static byte[] ConvertImageToByteArray(ImageSource image, int width, int height, int quality)
        {
            var bitmapSource = image as BitmapSource;
            if (bitmapSource == null)
            {
                return null;
            }

            try
            {
                // SaveJpeg needs a WriteableBitmap, so the source is copied into one first.
                var bitmap = new WriteableBitmap(bitmapSource);
                using (var stream = new MemoryStream())
                {
                    // The fourth argument, 0, is SaveJpeg's orientation.
                    bitmap.SaveJpeg(stream, width, height, 0, quality);
                    // ToArray copies the bytes out before the stream is disposed.
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
                return null;
            }
        }

        /// <summary>
        /// Makes an image from a path in the application's package.
        /// </summary>
        /// <param name="path">The path, such as /Images/avatar_myself_62x62.png.</param>
        /// <returns>The image.</returns>
        public static ImageSource CreateImageFromPath(Uri path)
        {
            // Unlike the other two methods, a null argument here throws instead of giving null.
            VerifyArgument.IsNotNull(path, "path");
            return new BitmapImage(path);
        }
    }
}
