// Stand-in for SkyLibInterop.IMessage of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Message object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IMessage
    {
        bool CanEdit173() { return default; }
        bool DeleteLocally172() { return default; }
        bool Edit169(string newText, bool isXML, bool undo, string legacyPrefix) { return default; }
        bool GetContacts167(out uint[] contactObjectIDList) { contactObjectIDList = default; return default; }
        uint GetOtherLiveMessage170() { return default; }
        uint GetPermissions171() { return default; }
        bool GetSMS174(ref ISms sms) { return default; }
        bool GetTransfers166(out uint[] transferObjectIDList) { transferObjectIDList = default; return default; }
        bool GetVideoMessage168(ref IVideoMessage videoMessage) { return default; }
        bool GetVoiceMessage175(ref IVoicemail voicemail) { return default; }
    }
}
