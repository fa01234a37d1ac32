// Stand-in for SkyLibInterop.IParticipantListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ParticipantListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IParticipantListener
    {
        void OnIncomingDTMF(uint dtmf);
        void OnLiveSessionVideosChanged();
    }
}
