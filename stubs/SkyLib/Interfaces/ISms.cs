// Stand-in for SkyLibInterop.ISms of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Sms object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface ISms
    {
        bool CanTargetReply447(string target) { return default; }
        bool GetBodyChunks450(out string[] textChunks, out uint charsUntilNextChunk) { textChunks = default; charsUntilNextChunk = default; return default; }
        uint GetTargetPrice449(string target) { return default; }
        string GetTargetReplyNumber453(string target) { return default; }
        uint GetTargetReplyType451(string target) { return default; }
        uint GetTargetStatus455(string target) { return default; }
        bool Send448() { return default; }
        uint SetBody452(string text, out string[] chunks, out uint charsUntilNextChunk) { chunks = default; charsUntilNextChunk = default; return default; }
        void SetConfirmationType457(uint type) { }
        bool SetOrigin446(string origin) { return default; }
        bool SetReplyId456(ulong callerId) { return default; }
        bool SetReplyTo445(string number) { return default; }
        bool SetTargets454(string[] numbers) { return default; }
    }
}
