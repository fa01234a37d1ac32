// Stand-in for SkyLibInterop.IVideoMessageListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native VideoMessageListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IVideoMessageListener
    {
        void OnThumbnailPath(string localPath);
    }
}
