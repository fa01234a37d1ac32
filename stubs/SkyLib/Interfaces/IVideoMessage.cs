// Stand-in for SkyLibInterop.IVideoMessage of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native VideoMessage object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IVideoMessage
    {
        void GetThumbnail477() { }
        void PrepareForPlay478() { }
        void SetListener(IVideoMessageListener listener) { }
    }
}
