// Stand-in for SkyLibInterop.IGIListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native GIListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IGIListener
    {
        void OnConnStatusChange(uint connStatus);
        void OnFileError(uint error);
        void OnLibStatusChange(uint newStatus);
        void OnNodeinfoChange(byte[] nodeinfo);
        void OnProxyAuthenticationFailure(uint proxyType);
    }
}
