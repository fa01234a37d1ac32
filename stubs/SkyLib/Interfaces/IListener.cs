// Stand-in for SkyLibInterop.IListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Listener object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IListener
    {
        void SetListener(IListenerListener listener) { }
    }
}
