// Stand-in for SkyLibInterop.IConversation of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Conversation object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IConversation
    {
        /// <summary>
        /// Each member below ignores its arguments and touches no native object. A bool result
        /// comes back false and a uint result comes back 0, which a caller cannot tell apart from a
        /// real refusal. These default interface bodies can only be reached through a reference
        /// typed as IConversation.
        /// </summary>
        bool AddConsumers118(string[] identities) { return default; }
        bool AddToInbox104(uint timestamp) { return default; }
        uint Assimilate147(uint otherConversationObjectID) { return default; }
        bool AttachVideoToLiveSession125(uint sendVideoObjectID) { return default; }
        bool CanAddConsumersOrSpawn109(string[] identities) { return default; }
        bool CanTransferLiveSession121(string identity) { return default; }
        uint CheckPremiumVideoSubscription107(uint context) { return default; }
        bool Delete138() { return default; }
        bool EnterPassword106(string password) { return default; }
        uint FindMessage133(string text, uint fromTimestampUp) { return default; }
        bool[] GetCapabilities117() { return default; }
        string GetChatname134() { return default; }
        string GetJoinBlob140() { return default; }
        /// <summary>
        /// Both out arrays come back null rather than empty, so a caller that loops over them
        /// without a null check throws. The same holds for the out arrays of GetParticipants101 and
        /// LoadMessages141.
        /// </summary>
        void GetLastMessages93(out uint[] contextMessageObjectIDList, out uint[] unconsumedMessageObjectIDList, uint requireTimestamp) { contextMessageObjectIDList = default; unconsumedMessageObjectIDList = default; }
        string GetNonseWord132() { return default; }
        void GetParticipants101(out uint[] participantObjectIDList, uint filter) { participantObjectIDList = default; }
        bool HoldMyLiveSession105() { return default; }
        bool IsMemberOf136(uint groupObjectID) { return default; }
        bool Join116() { return default; }
        bool JoinLiveSession139(string accessToken) { return default; }
        bool LeaveLiveSession145(bool postVoiceAutoresponse) { return default; }
        void LoadMessages141(uint timestampExcl, uint count, bool returnNewer, out uint[] messageObjectIDList) { messageObjectIDList = default; }
        bool MarkUnread144() { return default; }
        bool MuteMyMicrophone123() { return default; }
        bool PinAfter120(uint previousConversationObjectID) { return default; }
        bool PinFirst128() { return default; }
        bool PostContacts127(uint[] contactObjectIDList) { return default; }
        bool PostFiles119(string[] paths, string body, out uint errorCodeInt, out string error_file) { errorCodeInt = default; error_file = default; return default; }
        bool PostSMS100(uint smsObjectID, string body) { return default; }
        uint PostText135(string text, bool isXML) { return default; }
        bool PostVideoMessage92(uint videoMessageObjectID, string legacyMessage) { return default; }
        bool PostVoiceMessage110(uint voicemailObjectID, string body) { return default; }
        bool ProvideLiveSessionQualityFeedback95(string questionaryID, string trackingReason, uint qualityRating, string problemTokens, string cdr_id) { return default; }
        bool RemoveFromInbox113() { return default; }
        bool RenameTo130(string name) { return default; }
        bool ResumeMyLiveSession97() { return default; }
        bool RetireFrom146() { return default; }
        bool RingOthers131(string[] identities, bool videoCall, string origin) { return default; }
        bool SendDTMF112(uint dtmf, uint lengthInMS) { return default; }
        bool SetAlertString114(string alertString) { return default; }
        bool SetBookmark122(bool bookmark) { return default; }
        bool SetConsumedHorizon96(uint timestamp, bool also_unconsume) { return default; }
        bool SetDeferredSetup124(bool deferred) { return default; }
        bool SetGuidelines94(string guidelines, bool isXML) { return default; }
        /// <summary>
        /// The listener is not stored, so this stub never raises any IConversationListener
        /// callback.
        /// </summary>
        void SetListener(IConversationListener listener) { }
        bool SetMyTextStatusTo143(uint status) { return default; }
        bool SetOption108(uint propKey, uint value) { return default; }
        bool SetPassword98(string password, string hint) { return default; }
        bool SetPicture142(byte[] jpeg) { return default; }
        bool SetTopic102(string topic, bool isXML) { return default; }
        uint SpawnConference126(string[] identitiesToAdd) { return default; }
        bool StartVoiceMessage137() { return default; }
        bool StopSendDTMF103() { return default; }
        bool Terminate99() { return default; }
        bool TransferLiveSession129(string[] identities, string transferTopic, byte[] context) { return default; }
        bool UnPin111() { return default; }
        bool UnmuteMyMicrophone115() { return default; }
    }
}
