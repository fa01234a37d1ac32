// Stand-in for the native engine's COM factory (SkyLibInterop.CCyvotraFactoryClass, ICyvotraFactory): makes the native objects.
namespace SkyLibInterop
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Reflection;

    /// <summary>The factory that ComSkyLib's Utility.Initialize creates once: it answers the engine's version and makes blank native objects.</summary>
    public class CCyvotraFactoryClass : ICyvotraFactory
    {
        /// <summary>Gets the file version of this assembly (the build gives every assembly the same one).</summary>
        public string GetVersion() => typeof(CCyvotraFactoryClass).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? "1.0.0.0";

        public object SkyLib443(string uiVersionString, bool isMemOnlyMode, bool useEventPolling) => new NativeSkyLib();

        public object SkyLib444(string uiVersionString, string dbPath, bool isRemovableDbPath, bool useEventPolling) => new NativeSkyLib();

        public object ObjectInterface204() => new NativeObject();

        public object Account35() => new NativeAccount();

        public object Contact63() => new NativeContact();

        public object ContactGroup77() => new NativeContactGroup();

        public object ContactSearch90() => new NativeContactSearch();

        public object Conversation148() => new NativeConversation();

        public object Message176() => new NativeMessage();

        public object Participant216() => new NativeParticipant();

        public object Video476() => new NativeVideo();

        public object Alert38() => new NativeAlert();

        public object Voicemail490() => new NativeVoicemail();

        public object Sms458() => new NativeSms();

        public object Transfer467() => new NativeTransfer();

        public object PriceQuote220() => new NativePriceQuote();

        public object VideoMessage479() => new NativeVideoMessage();

        public object AccessSession5() => new NativeAccessSession();

        public object ContentItem91() => new NativeContentItem();

        public object Search226(uint target, uint nrofResultsPerStep) => new NativeSearch();

        public object Metatag184() => new NativeMetatag();

        public object Metatag185(uint key, uint value) => new NativeMetatag { Key = key, Value = value };

        public object Metatag186(uint key, byte[] value) => new NativeMetatag { Key = key, Value = value };

        public object Metatag187(uint key, string value) => new NativeMetatag { Key = key, Value = value };

        public object Term459() => new NativeTerm();

        public object Term460(uint key, uint cond, uint value) => new NativeTerm { Key = key, Condition = cond, Value = value };

        public object Term461(uint key, uint cond, byte[] value) => new NativeTerm { Key = key, Condition = cond, Value = value };

        public object Term462(uint key, uint cond, string value) => new NativeTerm { Key = key, Condition = cond, Value = value };

        /// <summary>Gives the video binding that drives 004's capturer and renderer proxies.</summary>
        public void GetVideoBinding(out object videoBinding) => videoBinding = new Video.WPBinding();

        public uint NormalizePSTNWithCountry365(string original, out string normalized, uint countryPrefix) => NativeSkyLib.NormalizePstn(original, out normalized, countryPrefix);

        public bool ProximityPowerManagementEnable(bool bEnable) => true;

        public string GetDefaultDBPath276(bool createDir) => string.Empty;

        /// <summary>Starts the engine's log when a file is named: a file of the app's isolated store, named by the last part of the phone path.</summary>
        public void InitPlatform149(string logFileNameUTF8, bool encryptLog, bool logThreadID)
        {
            var name = Path.GetFileName((logFileNameUTF8 ?? string.Empty).Replace('\\', '/'));
            if (name.Length > 0)
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                using (var log = new StreamWriter(store.OpenFile(name, FileMode.Append)))
                {
                    log.WriteLine(DateTime.Now.ToString("s") + " SkyLib " + this.GetVersion() + " started");
                }
            }
        }

        public uint ValidateProfileString406(uint propKey, string strValue, out int freeBytesLeft, bool forRegistration)
        {
            freeBytesLeft = Math.Max(0, 1000 - (strValue ?? string.Empty).Length);
            return 1; // VALIDATED_OK
        }

        public uint ValidateAvatar437(byte[] value, out int freeBytesLeft)
        {
            freeBytesLeft = 65536 - (value?.Length ?? 0);
            return freeBytesLeft >= 0 ? 1u : 3u; // VALIDATED_OK or TOO_LONG
        }

        public uint ValidatePassword382(string username, string password) => string.IsNullOrEmpty(password) ? 2u : 1u;
    }
}
