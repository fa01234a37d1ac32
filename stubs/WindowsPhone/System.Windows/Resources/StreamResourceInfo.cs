// Stand-in for Silverlight's System.Windows.Resources.StreamResourceInfo.
namespace System.Windows.Resources
{
    using System.IO;

    /// <summary>Stand-in for Silverlight's StreamResourceInfo: a resource's stream.</summary>
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream, string contentType)
        {
            this.Stream = stream;
            this.ContentType = contentType;
        }

        public Stream Stream { get; }

        public string ContentType { get; }
    }
}
