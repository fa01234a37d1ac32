// Stand-in for Silverlight's System.Windows.Media.Imaging: bitmaps (they keep their source and size; no pixels are decoded).
namespace System.Windows.Media.Imaging
{
    using System.IO;

    /// <summary>A bitmap source.</summary>
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; protected set; }

        public int PixelHeight { get; protected set; }

        public void SetSource(Stream streamSource)
        {
            this.Source = streamSource;
        }

        /// <summary>Gets the stream last given to SetSource.</summary>
        internal Stream Source { get; private set; }
    }

    /// <summary>A bitmap from a URI or a stream.</summary>
    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }

        public Uri UriSource { get; set; }

        public BitmapCreateOptions CreateOptions { get; set; }

        public override string ToString()
        {
            return this.UriSource?.OriginalString ?? "bitmap";
        }
    }

    /// <summary>When a bitmap is created.</summary>
    [Flags]
    public enum BitmapCreateOptions
    {
        None = 0,
        DelayCreation = 2,
        IgnoreImageCache = 8,
        BackgroundCreation = 16,
    }

    /// <summary>A bitmap with pixels that can be written.</summary>
    public sealed class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            this.PixelWidth = pixelWidth;
            this.PixelHeight = pixelHeight;
            this.Pixels = new int[pixelWidth * pixelHeight];
        }

        public WriteableBitmap(BitmapSource source)
            : this(source?.PixelWidth ?? 0, source?.PixelHeight ?? 0)
        {
        }

        public int[] Pixels { get; }

        public void Invalidate()
        {
        }
    }
}
