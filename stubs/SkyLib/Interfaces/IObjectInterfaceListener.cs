// Stand-in for SkyLibInterop.IObjectInterfaceListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ObjectInterfaceListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IObjectInterfaceListener
    {
        void OnPropertyChange(uint propKey);
    }
}
