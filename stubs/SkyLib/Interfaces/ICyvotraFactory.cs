// Stand-in for SkyLibInterop.ICyvotraFactory of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the engine's factory: creates the native objects and sets the process-wide options; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface ICyvotraFactory
    {
        /// <summary>
        /// Every object-returning member here gives null in place of a new native object. A caller
        /// that casts the result and then calls into it gets a NullReferenceException.
        /// </summary>
        object AccessSession5() { return default; }
        object Account35() { return default; }
        object Alert38() { return default; }
        object Contact63() { return default; }
        object ContactGroup77() { return default; }
        object ContactSearch90() { return default; }
        bool ContentEncode397(string source, out string result, bool raw_xml) { result = default; return default; }
        object ContentItem91() { return default; }
        object Conversation148() { return default; }
        string GetDefaultDBPath276(bool createDir) { return default; }
        void GetOptimalAgeRanges297(out uint[] rangeList) { rangeList = default; }
        string GetSuggestedSkypename270(string fullname) { return default; }
        string GetVersion() { return default; }
        void GetVideoBinding(out object videoBinding) { videoBinding = default; }
        bool IdentitiesMatch422(string identityA, string identityB) { return default; }
        /// <summary>
        /// InitPlatform149, SetAppDataDir, Suspend and Resume have empty bodies, so no log file is
        /// opened and no platform state changes.
        /// </summary>
        void InitPlatform149(string logFileNameUTF8, bool encryptLog, bool logThreadID) { }
        void Log151(string subsystem, string format) { }
        object Message176() { return default; }
        object Metatag184() { return default; }
        object Metatag185(uint key, uint value) { return default; }
        object Metatag186(uint key, byte[] value) { return default; }
        object Metatag187(uint key, string value) { return default; }
        uint NormalizeIdentity395(string original, out string normalized, bool isNewCyvotraName) { normalized = default; return default; }
        uint NormalizePSTNWithCountry365(string original, out string normalized, uint countryPrefix) { normalized = default; return default; }
        object ObjectInterface204() { return default; }
        object Participant216() { return default; }
        object PriceQuote220() { return default; }
        bool ProximityPowerManagementEnable(bool bEnable) { return default; }
        void Resume() { }
        object Search226(uint target, uint nrofResultsPerStep) { return default; }
        void SetAppDataDir(string isolatedStorePath) { }
        void SetDebugListener(IDebugListener listener) { }
        void SetDeviceUniqueId(byte[] byteuid) { }
        void SetInternalCallbacksInterface(IInternalCallbacks callbacks) { }
        /// <summary>
        /// Both SkyLib overloads ignore the version string, database path and flags and return
        /// null, so there is no engine instance behind this stub.
        /// </summary>
        object SkyLib443(string uiVersionString, bool isMemOnlyMode, bool useEventPolling) { return default; }
        object SkyLib444(string uiVersionString, string dbPath, bool isRemovableDbPath, bool useEventPolling) { return default; }
        object Sms458() { return default; }
        void Suspend() { }
        object Term459() { return default; }
        object Term460(uint key, uint cond, uint value) { return default; }
        object Term461(uint key, uint cond, byte[] value) { return default; }
        object Term462(uint key, uint cond, string value) { return default; }
        object Transfer467() { return default; }
        uint ValidateAvatar437(byte[] value, out int freeBytesLeft) { freeBytesLeft = default; return default; }
        uint ValidatePassword382(string username, string password) { return default; }
        uint ValidateProfileString406(uint propKey, string strValue, out int freeBytesLeft, bool forRegistration) { freeBytesLeft = default; return default; }
        uint VerifyAndUnpack393(string sourcePath, string destPath, uint key_id, out uint file_error) { file_error = default; return default; }
        object Video476() { return default; }
        object VideoMessage479() { return default; }
        object Voicemail490() { return default; }
    }
}
