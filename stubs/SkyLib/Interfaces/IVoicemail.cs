// Stand-in for SkyLibInterop.IVoicemail of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Voicemail object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IVoicemail
    {
        bool Cancel480() { return default; }
        bool CheckPermission483() { return default; }
        bool Delete481() { return default; }
        bool ForwardToContacts489(uint[] contactObjectIDList) { return default; }
        bool ForwardToGroups487(uint[] groupObjectIDList) { return default; }
        uint GetEventId485() { return default; }
        bool StartPlayback484() { return default; }
        bool StartRecording488() { return default; }
        bool StopPlayback482() { return default; }
        bool StopRecording486() { return default; }
    }
}
