// Stand-in for SkyLibInterop.IConversationListener of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ConversationListener callbacks; a listener that ComSkyLib implements and the engine calls back.</summary>
    public interface IConversationListener
    {
        void OnCapabilitiesChanged(bool[] capabilities);
        void OnMessage(uint messageObjectID);
        void OnParticipantListChange();
        void OnPremiumVideoSubscriptionCheckResult(uint requestId, uint resultCode);
        void OnSpawnConference(uint spawnedObjectID);
    }
}
