// Stand-in for SkyLibInterop.IInternalCallbacks of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native InternalCallbacks callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IInternalCallbacks
    {
        void OnCallNotification(uint state);
        void OnNativeException(string message);
        void OnThreadCreated();
    }
}
