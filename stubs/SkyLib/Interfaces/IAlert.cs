// Stand-in for SkyLibInterop.IAlert of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Alert object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IAlert
    {
        bool Delete36() { return default; }
        void MarkSeen37() { }
    }
}
