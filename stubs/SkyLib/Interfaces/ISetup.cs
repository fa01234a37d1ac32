// Stand-in for SkyLibInterop.ISetup of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Setup object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface ISetup
    {
        bool ActivateProfile229(string profile, bool saveProfileData) { return default; }
        void Delete242(string key) { }
        byte[] GetBin227(string key, byte[] defaultValue) { return default; }
        byte[] GetBin228(string key) { return default; }
        void GetExistingProfiles232(out string[] list) { list = default; }
        int GetInt236(string key, int defaultValue) { return default; }
        long GetInt64233(string key, long defaultValue) { return default; }
        string GetStr230(string key, string defaultValue) { return default; }
        string GetStr231(string key) { return default; }
        string GetSubKey239(string key, uint index) { return default; }
        bool IsDefined245(string key) { return default; }
        void Listen(string key) { }
        void SetBin235(string key, byte[] value) { }
        void SetInt244(string key, int value) { }
        void SetInt64241(string key, long value) { }
        void SetListener(IListenerListener listener) { }
        void SetStr238(string key, string value) { }
        void unListen() { }
    }
}
