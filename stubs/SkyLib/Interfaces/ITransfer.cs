// Stand-in for SkyLibInterop.ITransfer of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Transfer object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface ITransfer
    {
        bool Accept466(string filenameWithPath) { return default; }
        bool Cancel463() { return default; }
        bool Pause465() { return default; }
        bool Resume464() { return default; }
    }
}
