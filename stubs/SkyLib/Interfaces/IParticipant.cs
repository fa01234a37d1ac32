// Stand-in for SkyLibInterop.IParticipant of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Participant object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IParticipant
    {
        bool CanSetRankTo207(uint rank) { return default; }
        bool GetLiveSessionVideos211(out uint[] videoObjectIDList) { videoObjectIDList = default; return default; }
        bool GetVideo208(ref IVideo video) { return default; }
        bool Hangup206() { return default; }
        bool Retire215() { return default; }
        bool Ring214(string identityToUse, bool videoCall, uint nrofRedials, uint redialPeriod, bool autoStartVM, string origin) { return default; }
        bool RingIt210() { return default; }
        bool RingNodeInfo212(string identityToUse, bool videoCall, byte[] nodeInfo, string nonseWord) { return default; }
        void SetListener(IParticipantListener listener) { }
        bool SetLiveIdentityToUse209(string identityToUse) { return default; }
        bool SetPosition213(int position) { return default; }
        bool SetRankTo205(uint rank) { return default; }
    }
}
