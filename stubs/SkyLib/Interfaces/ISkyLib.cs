// Stand-in for SkyLibInterop.ISkyLib of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the engine itself (one per ComSkyLib.SkyLib); members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface ISkyLib
    {
        /// <summary>
        /// Each body ignores its arguments and changes no engine state. Out parameters come back as
        /// null arrays or strings and as zero numbers, never as empty arrays, so a caller that
        /// enumerates a result list needs a null check.
        /// </summary>
        bool AccessPaymentGetInt337(uint id, out uint value) { value = default; return default; }
        bool AccessPaymentGetString396(uint id, out string value) { value = default; return default; }
        uint AccessPaymentPoll284() { return default; }
        void AccessPaymentReset253() { }
        bool AccessPaymentSetInt364(uint id, uint value) { return default; }
        bool AccessPaymentSetString421(uint id, string value) { return default; }
        bool AccessPaymentSubmit314() { return default; }
        bool App2AppConnect303(string appname, string skypename) { return default; }
        bool App2AppCreate361(string appname) { return default; }
        bool App2AppDatagram409(string appname, string stream, byte[] data) { return default; }
        bool App2AppDelete335(string appname) { return default; }
        bool App2AppDisconnect272(string appname, string stream) { return default; }
        bool App2AppGetConnectableUsers354(string appname, out string[] users) { users = default; return default; }
        bool App2AppGetStreamsList325(string appname, uint listType, out string[] streams, out uint[] receivedSizes) { streams = default; receivedSizes = default; return default; }
        bool App2AppRead384(string appname, string stream, out byte[] data) { data = default; return default; }
        bool App2AppWrite439(string appname, string stream, byte[] data) { return default; }
        uint AttachPublicAPIClient348(bool allowFilterCommand) { return default; }
        uint CanUnifyContacts273(uint[] contactObjectIDList, out uint resultCode_) { resultCode_ = default; return default; }
        void ChangeBackgroundMode321(bool inBackground) { }
        bool CheckClientUpgrade380() { return default; }
        void ClearHttpCookies411() { }
        void ClearInbox347(uint upToTimestamp) { }
        bool ConnectionWizardDetect342() { return default; }
        void ConsumeAllConversations287() { }
        string ContactToVCard378(uint contactObjectID) { return default; }
        void ContentItemClosed349(uint id, bool count) { }
        void ContentItemDelete355(uint id) { }
        void ContentItemExecuted377(uint id) { }
        void ContentItemExposingNow403(uint id, bool yes) { }
        bool ContentItemGet385(string uri, bool block, out uint resultItem) { resultItem = default; return default; }
        bool ContentItemGetBody264(uint id, out byte[] body) { body = default; return default; }
        uint ContentItemGetChildCount424(uint id, string suburi, bool any) { return default; }
        bool ContentItemGetChildItem289(uint id, string suburi, out uint resultItem) { resultItem = default; return default; }
        bool ContentItemGetChildNames319(uint id, out string[] list) { list = default; return default; }
        string ContentItemGetMeta432(uint id) { return default; }
        string ContentItemGetType327(uint id) { return default; }
        string ContentItemGetUri296(uint id) { return default; }
        uint ContentItemRunBytecode257(uint id) { return default; }
        /// <summary>
        /// Every Create and Get member that takes a ref interface returns false and leaves the
        /// caller's reference untouched. A null passed in stays null, and an object passed in stays
        /// as it was.
        /// </summary>
        bool CreateAccessSession294(ref IAccessSession accessSession) { return default; }
        bool CreateBasicContactSearch433(string text, ref IContactSearch contactSearch) { return default; }
        bool CreateConference392(ref IConversation conversation) { return default; }
        /// <summary>
        /// This member returns void and leaves the ref unchanged, so a caller has no result that
        /// could show the search was not created.
        /// </summary>
        void CreateContactSearch266(ref IContactSearch contactSearch) { }
        bool CreateCustomContactGroup262(ref IContactGroup contactGroup) { return default; }
        uint CreateHttpStream275(uint method, string uri, string headers, uint userdata) { return default; }
        bool CreateIdentitySearch283(string identity, ref IContactSearch contactSearch) { return default; }
        uint CreateLocalVideo330(uint type, string deviceName, string devicePath) { return default; }
        bool CreateOutgoingSms420(ref ISms sms) { return default; }
        uint CreatePreviewVideo299(uint type, string deviceName, string devicePath) { return default; }
        bool CreateSignedToken280(string target, out byte[] token) { token = default; return default; }
        bool CreateVideoMessageWithFile402(string filename, string title, string description, ref IVideoMessage videoMessage, string thumbnail) { return default; }
        void DeclareExtendedProp369(uint objectType, string columnName, uint propKey, uint valueType) { }
        void DeleteAllMessages255() { }
        void DeleteUIProp414(uint key) { }
        void DetachPublicAPIClient318(uint clientID) { }
        void DisplayVideoDeviceTuningDialog413(string deviceName, string devicePath) { }
        void ExecuteBackgroundTask259() { }
        bool FetchLocal418(string key, out byte[] value) { value = default; return default; }
        bool FillInbox316(uint lookBackTimestamp, bool dryRun) { return default; }
        bool FindContactByPstnNumber285(string number, ref IContact contact, ref uint foundInKey) { return default; }
        bool FindContactBySpeedDial313(string dial, ref IContact contact) { return default; }
        uint FindObjectByDbID390(uint type, uint dbID) { return default; }
        /// <summary>
        /// The result is false and objectIDList is null for any object type and any SQL filter.
        /// </summary>
        bool FindObjects332(uint objectType, string sqlWhereStatement, out uint[] objectIDList) { objectIDList = default; return default; }
        bool GetAccessSession324(uint objectID, ref IAccessSession accessSession) { return default; }
        bool GetAccount360(string identity, ref IAccount account) { return default; }
        bool GetAccount391(uint objectID, ref IAccount account) { return default; }
        bool GetAlert340(uint objectID, ref IAlert alert) { return default; }
        uint GetAudioDeviceCapabilities331(string deviceHandle, out string interfaceString) { interfaceString = default; return default; }
        bool GetAvailableOutputDevices416(out string[] handleList, out string[] nameList, out string[] productIdList) { handleList = default; nameList = default; productIdList = default; return default; }
        bool GetAvailableRecordingDevices389(out string[] handleList, out string[] nameList, out string[] productIdList) { handleList = default; nameList = default; productIdList = default; return default; }
        uint GetAvailableVideoDevices308(out string[] deviceNames, out string[] devicePaths) { deviceNames = default; devicePaths = default; return default; }
        bool GetCallerIDNumbers336(out uint[] types, out string[] numbers, out ulong[] iDs, out uint[] states) { types = default; numbers = default; iDs = default; states = default; return default; }
        bool GetCallerIDOptions274(out ulong smsID, out ulong callerID, out uint idconfig) { smsID = default; callerID = default; idconfig = default; return default; }
        uint GetChatMemberCountLimit367() { return default; }
        bool GetContact345(string identity, ref IContact contact) { return default; }
        bool GetContact401(uint objectID, ref IContact contact) { return default; }
        bool GetContactGroup351(uint objectID, ref IContactGroup contactGroup) { return default; }
        bool GetContactSearch329(uint objectID, ref IContactSearch contactSearch) { return default; }
        uint GetContactType372(string identity) { return default; }
        bool GetConversation419(uint objectID, ref IConversation conversation) { return default; }
        bool GetConversationByBlob271(string joinBlob, ref IConversation conversation, bool alsoJoin) { return default; }
        bool GetConversationByConvoID362(uint convoID, ref IConversation conversation) { return default; }
        bool GetConversationByIdentity334(string convoIdentity, ref IConversation conversation, bool matchPSTN) { return default; }
        bool GetConversationByParticipants304(string[] participantIdentities, ref IConversation conversation, bool createIfNonExisting, bool ignoreBookmarkedOrNamed) { return default; }
        void GetConversationList440(out uint[] conversationObjectIDList, uint type) { conversationObjectIDList = default; }
        bool GetConversationMessage353(uint objectID, ref IMessage message) { return default; }
        void GetCustomContactGroups293(out uint[] groupObjectIDList) { groupObjectIDList = default; }
        string GetDefaultAccountName302() { return default; }
        bool GetExistingAccounts333(out string[] accountNameList) { accountNameList = default; return default; }
        bool GetGreeting290(string cyvotraName, ref IVoicemail voicemail) { return default; }
        uint GetHardwiredContactGroup323(uint type) { return default; }
        string GetISOCountryCodebyPhoneNo282(string number) { return default; }
        void GetISOCountryInfo400(out string[] countryCodeList, out string[] countryNameList, out uint[] countryPrefixList, out string[] countryDialExampleList) { countryCodeList = default; countryNameList = default; countryPrefixList = default; countryDialExampleList = default; }
        string GetISOFormattedCurrency312(ulong amount, uint precision, string countryCode) { return default; }
        void GetISOLanguageInfo427(out string[] languageCodeList, out string[] languageNameList) { languageCodeList = default; languageNameList = default; }
        void GetISOTZbyCountryCode344(string countryCode, uint timestamp, out string[] tzNameList, out int[] gmtOffsetList, out int[] dstOffsetList) { tzNameList = default; gmtOffsetList = default; dstOffsetList = default; }
        uint GetIdentityType252(string identity) { return default; }
        uint GetIntLibProp387(uint key) { return default; }
        void GetLastConfirmationNumber363(out string number) { number = default; }
        bool GetLocalVideo386(uint type, ref IVideo video, string deviceName, string devicePath) { return default; }
        bool GetMessageByGuid326(byte[] guid, ref IMessage message) { return default; }
        void GetMessageList295(out uint[] messageObjectIDList, uint fromTimestampInc, uint toTimestampExc) { messageObjectIDList = default; }
        void GetMessageListByType263(uint type, bool latestPerConvOnly, out uint[] messageObjectIDList, uint fromTimestampInc, uint toTimestampExc) { messageObjectIDList = default; }
        uint GetMicVolume383() { return default; }
        void GetNrgLevels301(out uint micLevel, out uint speakerLevel) { micLevel = default; speakerLevel = default; }
        uint GetObjectType359(uint objectID) { return default; }
        bool GetParticipant250(uint objectID, ref IParticipant participant) { return default; }
        bool GetPreviewVideo356(uint type, ref IVideo video, string deviceName, string devicePath) { return default; }
        bool GetPriceQuote415(uint objectID, ref IPriceQuote priceQuote) { return default; }
        bool GetRecentAlerts309(uint maxPageResults, uint page, out uint[] alertObjectIDList) { alertObjectIDList = default; return default; }
        bool GetRecentAlertsOfType279(uint maxPageResults, uint page, uint[] types, out uint[] alertObjectIDList) { alertObjectIDList = default; return default; }
        bool GetSms315(uint objectID, ref ISms sms) { return default; }
        uint GetSpeakerVolume438() { return default; }
        string GetStrLibProp357(uint key, string defaultValue) { return default; }
        string GetStrLibPropInternal300(uint lib_key, string defaultValue) { return default; }
        void GetSupportedUILanguageList371(out string[] uiLanguageCodeList) { uiLanguageCodeList = default; }
        uint GetTotalOnlineUserCount268() { return default; }
        bool GetTransfer412(uint objectID, ref ITransfer transfer) { return default; }
        uint GetUIIntProp278(uint key) { return default; }
        string GetUIStrProp247(uint key, string defaultValue) { return default; }
        bool GetVCard328(out byte[] vcard) { vcard = default; return default; }
        string GetVCardOwner298(byte[] vcard) { return default; }
        void GetValidatedSmsNumbers394(out string[] numbers) { numbers = default; }
        bool GetVideo338(uint objectID, ref IVideo video) { return default; }
        uint GetVideoDeviceType277(string deviceName, string devicePath) { return default; }
        bool GetVideoMessage431(uint objectID, ref IVideoMessage videoMessage) { return default; }
        void GetVideoMessagingEntitlement375(out bool isEntitled, out string planName, out string[] ids, out uint[] values) { isEntitled = default; planName = default; ids = default; values = default; }
        bool GetVoicemail320(uint objectID, ref IVoicemail voicemail) { return default; }
        void HandlePushNotification256(uint eventType, byte[] nodeSpecificNotificationPayload, byte[] genericNotificationPayload) { }
        bool HasCalled374(string identity) { return default; }
        bool HasVideoDeviceCapability246(string deviceName, string devicePath, uint cap) { return default; }
        bool ImportBuddylist434(byte[] vcard) { return default; }
        bool ImportProfile265(byte[] vcard) { return default; }
        bool IsMicrophoneMuted292(out bool muted) { muted = default; return default; }
        bool IsSpeakerMuted322(out bool muted) { muted = default; return default; }
        bool IssuePriceQuote388(string buyer, uint type, string description, uint price, uint precision, string currency, uint referredObjectID, ref IPriceQuote priceQuote) { return default; }
        bool JoinExistingConferenceCall408(string hostIdentity, string accessToken) { return default; }
        bool MuteMicrophone428(bool mute) { return default; }
        bool MuteSpeakers261(bool mute) { return default; }
        uint PartnerQueryData248(uint qt, uint partner, byte[] parameters) { return default; }
        void PlayStart399(uint soundid, byte[] sound, bool loop, bool useCallOutDevice) { }
        uint PlayStartFromFile370(uint soundid, string datafile, bool loop, bool useCallOutDevice) { return default; }
        void PlayStop343(uint soundid) { }
        uint PrepareSound258(byte[] data, out byte[] sound) { sound = default; return default; }
        uint PrepareSoundFromFile426(string datafile, out byte[] sound) { sound = default; return default; }
        /// <summary>
        /// The request text is dropped and the response comes back null, not an empty string.
        /// </summary>
        void PublicAPIRequest288(uint clientID, string request, out string response) { response = default; }
        uint QueryContentListing425(string src, uint clc, out uint requestID) { requestID = default; return default; }
        void RegisterContexts423(uint serviceType, string clientVersion, string[] contexts, byte[][] serializedCredentails) { }
        bool ReportStatsEvent435(uint statsType, byte[] attributes, string samplingValue) { return default; }
        bool RequestConfirmationCode286(uint type, string number, ref ISms sms) { return default; }
        uint RequestSSOToken317() { return default; }
        void ReregisterContexts366() { }
        uint SearchMessages430(string text, uint limit) { return default; }
        void SelectSoundDevices358(string callInDevice, string callOutDevice, string waveOutDevice) { }
        uint SendHttpRequest306(uint method, string uri, string payload, string headers, uint userdata) { return default; }
        bool SendHttpStream441(uint streamID, byte[] payload) { return default; }
        void SetAndroidId381(string androidId) { }
        uint SetCallerIDOptions305(ulong smsID, ulong callerID, uint idconfig) { return default; }
        void SetIMEI405(string imei) { }
        /// <summary>
        /// The listener is not kept, so this stub never fires any ISkyLibListener callback.
        /// </summary>
        void SetListener(ISkyLibListener listener) { }
        void SetMicVolume352(uint volume) { }
        bool SetNetworkActivityLevel291(uint level) { return default; }
        void SetOperatingMedia346(uint media, uint maxUplinkBps, uint maxDownlinkBps) { }
        void SetSpeakerVolume407(uint volume) { }
        void SetUIIntProp341(uint key, uint value) { }
        void SetUIStrProp310(uint key, string value) { }
        /// <summary>
        /// Start260 answers false whatever block is, and Stop429 returns at once, so starting and
        /// stopping change nothing here.
        /// </summary>
        bool Start260(bool block) { return default; }
        void StartMonitoringQuality379(string withUser, bool excludeNetworkTest) { }
        void StartRecordingTest311(bool recordAndPlaybackData) { }
        void Stop429(bool block) { }
        uint StopMonitoringQuality350(string withUser, bool justStop) { return default; }
        void StopPlayDTMF249() { }
        void StopRecordingTest281() { }
        /// <summary>
        /// StoreLocal251 discards the value and returns false, and FetchLocal418 returns false with
        /// a null value. A value stored through this stub therefore cannot be read back.
        /// </summary>
        bool StoreLocal251(string key, byte[] value) { return default; }
        bool SubmitConfirmationCode254(string number, string code, ref ISms sms) { return default; }
        bool SubmitSearch436(ref ISearch search) { return default; }
        bool UnUnifyContact410(uint masterObjectID, uint servantObjectID) { return default; }
        uint UnifyContacts442(uint[] contactObjectIDList, out uint resultCode_) { resultCode_ = default; return default; }
        void UnregisterContexts398(string[] contexts) { }
        uint VCardToContact376(string vcard) { return default; }
        void VideoCommand267(string command, out string response) { response = default; }
        string VoiceCommand269(string command) { return default; }
    }
}
