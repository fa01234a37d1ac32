// Stand-in for SkyLibInterop.IDebugListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native DebugListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IDebugListener
    {
        void OnDebugPrint(string message);
    }
}
