// Stand-in for SkyLibInterop.IContactSearchListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ContactSearchListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IContactSearchListener
    {
        void OnNewResult(uint contactObjectID, uint rankValue);
    }
}
