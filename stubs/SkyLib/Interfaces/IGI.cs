// Stand-in for SkyLibInterop.IGI of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the engine's general interface (start, connection and library status, setup); members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IGI
    {
        void Connect157() { }
        void Disconnect152() { }
        uint GetConnStatus153() { return default; }
        string GetDebugInfo165() { return default; }
        string GetFatalErrorMessage161() { return default; }
        uint GetLastFileError158(out uint lowlevelCode, out string filename) { lowlevelCode = default; filename = default; return default; }
        uint GetLibStatus164() { return default; }
        object GetSetup150() { return default; }
        uint GetUsedPort155() { return default; }
        void PollEvents156(uint waitMs) { }
        void SetDefaultPeers160(string addrList) { }
        void SetListener(IGIListener listener) { }
        void SetSystemID159(ulong id) { }
    }
}
