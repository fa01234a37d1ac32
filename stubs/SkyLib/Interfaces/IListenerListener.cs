// Stand-in for SkyLibInterop.IListenerListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ListenerListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IListenerListener
    {
        void OnChange(string key);
    }
}
