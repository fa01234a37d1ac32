/*
 * Wraps one native conversation object behind a managed class that forwards calls and turns native
 * callbacks into .NET events. The base constructor creates the native object, and the constructor
 * then registers a listener proxy on it. Every property reads its value through the base class
 * getters using a PROPKEY, and converts raw integers to bool or to the enums declared here. Each
 * method passes its arguments to the matching native call, casting enums to uint and turning null
 * strings into empty ones. The proxy holds its owner only through a weak reference and raises the
 * owner's events only when handlers are attached.
 */
using System;
namespace ComSkyLib {
	/// <summary>
	/// Keeps no conversation data of its own apart from the native handle and the listener proxy,
	/// so every value read comes from the native object at the time of the call.
	/// </summary>
	public class Conversation : ObjectInterface {
		public delegate void OnCapabilitiesChangedEvent(Conversation sender, OnCapabilitiesChangedEventArgs e);
		public delegate void OnMessageEvent(Conversation sender, OnMessageEventArgs e);
		public delegate void OnParticipantListChangeEvent(Conversation sender, OnParticipantListChangeEventArgs e);
		public delegate void OnPremiumVideoSubscriptionCheckResultEvent(Conversation sender, OnPremiumVideoSubscriptionCheckResultEventArgs e);
		public delegate void OnSpawnConferenceEvent(Conversation sender, OnSpawnConferenceEventArgs e);

		/// <summary>
		/// Each value is a distinct power of two, so values can be OR-combined into one integer
		/// without overlap; for example SET_META | SPEAK gives 1 + 4 = 5, and each flag can be
		/// recovered with a bitwise AND.
		/// </summary>
		public enum ALLOWED_ACTIVITY {
			SET_META = 1,
			ADD_CONSUMERS = 2,
			SPEAK = 4,
			SPEAK_AND_WRITE = 8
		};
		/// <summary>
		/// Values run from 0 to 19 with no gaps, so a capability's numeric value can serve directly
		/// as a zero-based position.
		/// </summary>
		public enum CAPABILITY {
			CAN_GO_LIVE = 0, 
			CAN_RING = 1,
			CAN_RING_VIDEO = 2,
			CAN_SHARE_SCREEN = 3,
			CAN_HOLD_LIVE_SESSION = 4,
			CAN_CHECK_QUALITY = 5,
			CAN_SEND_SMS = 6,
			CAN_SEND_TEXT = 7,
			CAN_SEND_FILE = 8,
			CAN_SEND_VOICEMAIL = 9,
			CAN_SEND_CONTACTS = 10,
			CAN_EDIT_MYSELF = 11,
			CAN_EDIT_OTHERS = 12,
			CAN_CHANGE_TOPIC = 13,
			CAN_CHANGE_PICTURE = 14,
			CAN_ADD = 15,
			CAN_RETIRE = 16,
			CAN_KICK = 17,
			CAN_SPAWN = 18,
			CAN_SEND_VIDEOMESSAGE = 19,
			/// <summary>
			/// No explicit value is given, so it takes 20, one more than CAN_SEND_VIDEOMESSAGE;
			/// this equals the number of capabilities listed above it and must move if a new
			/// capability is inserted before it.
			/// </summary>
			CAPABILITY_COUNT,
		};
		public enum LIST_TYPE {
			ALL_CONVERSATIONS = 0,
			INBOX_CONVERSATIONS = 1,
			BOOKMARKED_CONVERSATIONS = 2,
			LIVE_CONVERSATIONS = 3, 
			PINNED_CONVERSATIONS = 4,
			REALLY_ALL_CONVERSATIONS = 5,
		};
		/// <summary>
		/// Values are matched by number, not by declaration order. No name has the value 4, so a
		/// native 4 cast into this enum gives an unnamed value that fails any comparison against
		/// the listed names.
		/// </summary>
		public enum LOCAL_LIVESTATUS {
			NONE = 0,
			STARTING = 1,
			RINGING_FOR_ME = 2,
			IM_LIVE = 3,
			ON_HOLD_LOCALLY = 5,
			ON_HOLD_REMOTELY = 6,
			OTHERS_ARE_LIVE = 7, 
			/// <summary>
			/// Declared out of numeric order between 7 and 8. Only the explicit number matters for
			/// conversions, so moving this line does not change behaviour, but changing the 11
			/// does.
			/// </summary>
			OTHERS_ARE_LIVE_FULL = 11,
			PLAYING_VOICE_MESSAGE = 8,
			RECORDING_VOICE_MESSAGE = 9,
			RECENTLY_LIVE = 10,
			TRANSFERRING = 12,			
		}
		public enum MY_STATUS {
			CONNECTING = 1, 
			RETRY_CONNECTING = 2, 
			DOWNLOADING_MESSAGES = 3, 
			QUEUED_TO_ENTER = 4, 
			APPLICANT = 5, 
			APPLICATION_DENIED = 6, 
			INVALID_ACCESS_TOKEN = 7, 
			CONSUMER = 8, 
			RETIRED_FORCEFULLY = 9, 
			RETIRED_VOLUNTARILY = 10,
		};
		public enum PARTICIPANTFILTER {
			ALL = 0, 
			CONSUMERS = 1,
			APPLICANTS = 2,
			CONSUMERS_AND_APPLICANTS = 3,
			MYSELF = 4,
			OTHER_CONSUMERS = 5,
		};
		/// <summary>
		/// The numbers in the names are not the enum values. A raw native result of 5 becomes
		/// RESULT_404_CONVERSATION_ID_NOT_FOUND_OR_CALL_ALREADY_TERMINATED, not 404. Values run 0
		/// to 16 in sequence, so inserting a member shifts every later mapping.
		/// </summary>
		public enum PREMIUM_VIDEO_STATUS {
			NOT_MULTIPARTY_VIDEO = 0,
			RESULT_200_OK = 1, 
			RESULT_400_BAD_REQUEST_SOME_FIELDS_MISSING = 2,
			RESULT_401_P2P_BLOCK = 3, 
			RESULT_403_PAID_SERVICE_BLOCK = 4,
			RESULT_404_CONVERSATION_ID_NOT_FOUND_OR_CALL_ALREADY_TERMINATED = 5,
			RESULT_405_GROUP_TOO_LARGE = 6,
			RESULT_410_NO_VALID_SUBSCRIPTION_BUT_TRIAL_IS_AVAILABLE = 7,
			RESULT_412_SUBSCRIPTION_INSUFFICENT_FOR_THIS_CALL = 8,
			RESULT_414_NO_SUBSCRIPTION = 9,
			RESULT_416_SUBSCRIPTION_IS_ALREADY_IN_USE = 10,
			RESULT_420_FAIR_USAGE_POLICY_VIOLATION_CALL_LIMIT_REACHED = 11,
			RESULT_422_FAIR_USAGE_POLICY_VIOLATION_SPONSORS_DAY_LIMIT_REACHED = 12,
			RESULT_424_FAIR_USAGE_POLICY_VIOLATION_SPONSORS_MONTH_LIMIT_REACHED = 13,
			RESULT_430_GRACE_TIME_EXPIRED = 14,
			RESULT_500_GENERAL_SERVICE_ERROR = 15,
			RESULT_503_SERVICE_TIMEOUT = 16,
		};
		public enum SUBSCRIPTION_CHECK_CONTEXT {
			USER_IS_ABOUT_TO_START_SCREENSHARE = 0,
			USER_IS_ABOUT_TO_START_VIDEO = 1,
		};
		public enum TYPE {
			DIALOG = 1,
			CONFERENCE = 2,
			TERMINATED_CONFERENCE = 3,
			LEGACY_VOICE_CONFERENCE = 4,
			LEGACY_SHAREDGROUP = 5
		};

		/// <summary>
		/// Typed view of the base class's NativeObject, set once in the constructor; every method
		/// in this class calls through it.
		/// </summary>
		internal SkyLibInterop.IConversation m_NativeConversation;
		/// <summary>
		/// Gives this object a strong reference to its proxy for as long as the Conversation lives.
		/// The proxy refers back only weakly, so the two do not form a strong cycle.
		/// </summary>
		internal ConversationListenerProxy m_ConversationListener;
		
		/// <summary>
		/// Read-only internal accessor for the same handle, used once so that listener registration
		/// goes through the typed interface.
		/// </summary>
		internal SkyLibInterop.IConversation NativeConversation { get { return m_NativeConversation; } }

		/// <summary>
		/// Order matters here. The base constructor must first create and store the native object
		/// so that NativeObject can be cast. The proxy needs this instance to exist, and
		/// SetListener comes last so that no callback can reach a half-built object.
		/// </summary>
		public Conversation()
			: base(Utility.cyvotraFactory.Conversation148()) {
			// The as cast gives null instead of throwing if the factory result does not implement
			// IConversation.
			m_NativeConversation = NativeObject as SkyLibInterop.IConversation;
			m_ConversationListener  = new ConversationListenerProxy(this);
			// From this point native callbacks reach the proxy, which turns them into the events
			// declared below.
			NativeConversation.SetListener(m_ConversationListener);
		}

		/// <summary>
		/// Raised only from ConversationListenerProxy, after the native side calls the matching
		/// listener method; this class itself never raises them.
		/// </summary>
		public event OnCapabilitiesChangedEvent CapabilitiesChangedEvent;
		public event OnMessageEvent MessageEvent;
		public event OnParticipantListChangeEvent ParticipantListChangeEvent;
		public event OnPremiumVideoSubscriptionCheckResultEvent PremiumVideoSubscriptionCheckResultEvent;
		public event OnSpawnConferenceEvent SpawnConferenceEvent;
		
		/// <summary>
		/// This property and those below call the base getters with a fixed PROPKEY each time they
		/// are read; a string, integer or binary getter is chosen to match the stored type.
		/// </summary>
		public string Identity { get { return GetStrProperty(PROPKEY.CONVERSATION_IDENTITY); } }
		public TYPE Type { get { return (TYPE)GetIntProperty(PROPKEY.CONVERSATION_TYPE); } }
		public string LiveHost { get { return GetStrProperty(PROPKEY.CONVERSATION_LIVE_HOST); } }
		public uint LiveStartTimestamp { get { return GetIntProperty(PROPKEY.CONVERSATION_LIVE_START_TIMESTAMP); } }
		/// <summary>
		/// Any nonzero stored integer counts as true; only 0 gives false.
		/// </summary>
		public bool LiveIsMuted { get { return GetIntProperty(PROPKEY.CONVERSATION_LIVE_IS_MUTED) != 0; } }
		public string AlertString { get { return GetStrProperty(PROPKEY.CONVERSATION_ALERT_STRING); } }
		public bool IsBookmarked { get { return GetIntProperty(PROPKEY.CONVERSATION_IS_BOOKMARKED) != 0; } }
		public string GivenDisplayname { get { return GetStrProperty(PROPKEY.CONVERSATION_GIVEN_DISPLAYNAME); } }
		public string Displayname { get { return GetStrProperty(PROPKEY.CONVERSATION_DISPLAYNAME); } }
		/// <summary>
		/// The unchecked cast passes any stored number through, so a value with no name in
		/// LOCAL_LIVESTATUS still comes back rather than failing.
		/// </summary>
		public LOCAL_LIVESTATUS LocalLiveStatus { get { return (LOCAL_LIVESTATUS)GetIntProperty(PROPKEY.CONVERSATION_LOCAL_LIVESTATUS); } }
		public uint InboxTimestamp { get { return GetIntProperty(PROPKEY.CONVERSATION_INBOX_TIMESTAMP); } }
		public uint InboxMessageId { get { return GetIntProperty(PROPKEY.CONVERSATION_INBOX_MESSAGE_ID); } }
		public uint UnconsumedSuppressedMessages { get { return GetIntProperty(PROPKEY.CONVERSATION_UNCONSUMED_SUPPRESSED_MESSAGES); } }
		public uint UnconsumedNormalMessages { get { return GetIntProperty(PROPKEY.CONVERSATION_UNCONSUMED_NORMAL_MESSAGES); } }
		public uint UnconsumedElevatedMessages { get { return GetIntProperty(PROPKEY.CONVERSATION_UNCONSUMED_ELEVATED_MESSAGES); } }
		public bool UnconsumedMessagesVoice { get { return GetIntProperty(PROPKEY.CONVERSATION_UNCONSUMED_MESSAGES_VOICE) != 0; } }
		public uint ActiveVmId { get { return GetIntProperty(PROPKEY.CONVERSATION_ACTIVE_VM_ID); } }
		public uint ConsumptionHorizon { get { return GetIntProperty(PROPKEY.CONVERSATION_CONSUMPTION_HORIZON); } }
		public uint LastActivityTimestamp { get { return GetIntProperty(PROPKEY.CONVERSATION_LAST_ACTIVITY_TIMESTAMP); } }
		public uint ActiveInvoiceMessage { get { return GetIntProperty(PROPKEY.CONVERSATION_ACTIVE_INVOICE_MESSAGE); } }
		public uint SpawnedFromConvoId { get { return GetIntProperty(PROPKEY.CONVERSATION_SPAWNED_FROM_CONVO_ID); } }
		public uint PinnedOrder { get { return GetIntProperty(PROPKEY.CONVERSATION_PINNED_ORDER); } }
		public string Creator { get { return GetStrProperty(PROPKEY.CONVERSATION_CREATOR); } }
		public uint CreationTimestamp { get { return GetIntProperty(PROPKEY.CONVERSATION_CREATION_TIMESTAMP); } }
		public MY_STATUS MyStatus { get { return (MY_STATUS)GetIntProperty(PROPKEY.CONVERSATION_MY_STATUS); } }
		public bool OptJoiningEnabled { get { return GetIntProperty(PROPKEY.CONVERSATION_OPT_JOINING_ENABLED) != 0; } }
		/// <summary>
		/// Uses the RANK enum from Participant, so the stored number must follow that enum's
		/// numbering.
		/// </summary>
		public Participant.RANK OptEntryLevelRank { get { return (Participant.RANK)GetIntProperty(PROPKEY.CONVERSATION_OPT_ENTRY_LEVEL_RANK); } }
		public bool OptDiscloseHistory { get { return GetIntProperty(PROPKEY.CONVERSATION_OPT_DISCLOSE_HISTORY) != 0; } }
		/// <summary>
		/// Cast to a signed int and left as a plain number rather than an enum, so a combination of
		/// bits is returned exactly as stored.
		/// </summary>
		public int OptAdminOnlyActivities { get { return (int)GetIntProperty(PROPKEY.CONVERSATION_OPT_ADMIN_ONLY_ACTIVITIES); } }
		public string Passwordhint { get { return GetStrProperty(PROPKEY.CONVERSATION_PASSWORDHINT); } }
		public string MetaName { get { return GetStrProperty(PROPKEY.CONVERSATION_META_NAME); } }
		public string MetaTopic { get { return GetStrProperty(PROPKEY.CONVERSATION_META_TOPIC); } }
		public string MetaGuidelines { get { return GetStrProperty(PROPKEY.CONVERSATION_META_GUIDELINES); } }
		/// <summary>
		/// Returned as a byte array through the binary getter, unlike the string and integer
		/// properties.
		/// </summary>
		public byte[] MetaPicture { get { return GetBinProperty(PROPKEY.CONVERSATION_META_PICTURE); } }
		public PREMIUM_VIDEO_STATUS PremiumVideoStatus { get { return (PREMIUM_VIDEO_STATUS)GetIntProperty(PROPKEY.CONVERSATION_PREMIUM_VIDEO_STATUS); } }
		public bool PremiumVideoIsGracePeriod { get { return GetIntProperty(PROPKEY.CONVERSATION_PREMIUM_VIDEO_IS_GRACE_PERIOD) != 0; } }
		public string PremiumVideoSponsorList { get { return GetStrProperty(PROPKEY.CONVERSATION_PREMIUM_VIDEO_SPONSOR_LIST); } }
		
		/// <summary>
		/// Like most methods below, this returns the native result unchanged, with no retry and no
		/// exception on failure; the caller must check the bool.
		/// </summary>
		public bool AddConsumers(string[] identities) {
			var ret = m_NativeConversation.AddConsumers118(identities);
			return ret;
		}

		public bool AddToInbox(uint timestamp) {
			var ret = m_NativeConversation.AddToInbox104(timestamp);
			return ret;
		}

		public bool AddToInbox() {
			// Passes a timestamp of 0 as the default.
			return AddToInbox(0);
		}

		public uint Assimilate(uint otherConversationObjectID) {
			var ret = m_NativeConversation.Assimilate147(otherConversationObjectID);
			return ret;
		}

		public bool AttachVideoToLiveSession(uint sendVideoObjectID) {
			var ret = m_NativeConversation.AttachVideoToLiveSession125(sendVideoObjectID);
			return ret;
		}

		public bool CanAddConsumersOrSpawn(string[] identities) {
			var ret = m_NativeConversation.CanAddConsumersOrSpawn109(identities);
			return ret;
		}

		public bool CanTransferLiveSession(string identity) {
			var ret = m_NativeConversation.CanTransferLiveSession121(identity);
			return ret;
		}

		public uint CheckPremiumVideoSubscription(SUBSCRIPTION_CHECK_CONTEXT context) {
			// The enum is passed as its numeric value: USER_IS_ABOUT_TO_START_SCREENSHARE becomes
			// 0 and USER_IS_ABOUT_TO_START_VIDEO becomes 1.
			var ret = m_NativeConversation.CheckPremiumVideoSubscription107((uint)context);
			return ret;
		}

		public uint CheckPremiumVideoSubscription() {
			// The default context is screen sharing (0), not video.
			return CheckPremiumVideoSubscription(SUBSCRIPTION_CHECK_CONTEXT.USER_IS_ABOUT_TO_START_SCREENSHARE);
		}

		public bool Delete() {
			var ret = m_NativeConversation.Delete138();
			return ret;
		}

		public bool EnterPassword(string password) {
			var ret = m_NativeConversation.EnterPassword106(password);
			return ret;
		}

		public uint FindMessage(string text, uint fromTimestampUp) {
			var ret = m_NativeConversation.FindMessage133(text, fromTimestampUp);
			return ret;
		}

		public uint FindMessage(string text) {
			// Uses uint.MaxValue (4294967295), the largest value the timestamp argument can hold,
			// as the default bound.
			return FindMessage(text, uint.MaxValue);
		}

		public bool[] GetCapabilities() {
			// The array comes back exactly as the native call returns it; its length and order are
			// not checked here.
			var ret = m_NativeConversation.GetCapabilities117();
			return ret;
		}

		public string GetChatname() {
			var ret = m_NativeConversation.GetChatname134();
			// A null from the native side becomes an empty string, so callers never get null from
			// this method; GetJoinBlob and GetNonseWord follow the same rule.
			return ret != null ? ret : "";
		}

		public string GetJoinBlob() {
			var ret = m_NativeConversation.GetJoinBlob140();
			return ret != null ? ret : "";
		}

		public void GetLastMessages(out uint[] contextMessageObjectIDList, out uint[] unconsumedMessageObjectIDList, uint requireTimestamp) {
			// Both out arrays are filled by the native call and passed through without copying or
			// null checks.
			m_NativeConversation.GetLastMessages93(out contextMessageObjectIDList, out unconsumedMessageObjectIDList, requireTimestamp);
		}

		public void GetLastMessages(out uint[] contextMessageObjectIDList, out uint[] unconsumedMessageObjectIDList) {
			// The default requireTimestamp is 0.
			GetLastMessages(out contextMessageObjectIDList, out unconsumedMessageObjectIDList, 0);
		}

		public string GetNonseWord() {
			var ret = m_NativeConversation.GetNonseWord132();
			return ret != null ? ret : "";
		}

		public void GetParticipants(out uint[] participantObjectIDList, PARTICIPANTFILTER filter) {
			// The filter enum is passed as its number, for example OTHER_CONSUMERS as 5.
			m_NativeConversation.GetParticipants101(out participantObjectIDList, (uint)filter);
		}

		public void GetParticipants(out uint[] participantObjectIDList) {
			// Defaults to PARTICIPANTFILTER.ALL (0).
			GetParticipants(out participantObjectIDList, PARTICIPANTFILTER.ALL);
		}

		public bool HoldMyLiveSession() {
			var ret = m_NativeConversation.HoldMyLiveSession105();
			return ret;
		}

		public bool IsMemberOf(uint groupObjectID) {
			var ret = m_NativeConversation.IsMemberOf136(groupObjectID);
			return ret;
		}

		public bool Join() {
			var ret = m_NativeConversation.Join116();
			return ret;
		}

		public bool JoinLiveSession(string accessToken) {
			var ret = m_NativeConversation.JoinLiveSession139(accessToken);
			return ret;
		}

		public bool JoinLiveSession() {
			// The default access token is an empty string, not null.
			return JoinLiveSession("");
		}

		public bool LeaveLiveSession(bool postVoiceAutoresponse) {
			var ret = m_NativeConversation.LeaveLiveSession145(postVoiceAutoresponse);
			return ret;
		}

		public bool LeaveLiveSession() {
			// By default no voice autoresponse is posted.
			return LeaveLiveSession(false);
		}

		public void LoadMessages(uint timestampExcl, uint count, bool returnNewer, out uint[] messageObjectIDList) {
			// Arguments are forwarded in the same order, and the out array is assigned by the
			// native call.
			m_NativeConversation.LoadMessages141(timestampExcl, count, returnNewer, out messageObjectIDList);
		}

		public bool MarkUnread() {
			var ret = m_NativeConversation.MarkUnread144();
			return ret;
		}

		public bool MuteMyMicrophone() {
			var ret = m_NativeConversation.MuteMyMicrophone123();
			return ret;
		}

		public bool PinAfter(uint previousConversationObjectID) {
			var ret = m_NativeConversation.PinAfter120(previousConversationObjectID);
			return ret;
		}

		public bool PinFirst() {
			var ret = m_NativeConversation.PinFirst128();
			return ret;
		}

		public bool PostContacts(uint[] contactObjectIDList) {
			var ret = m_NativeConversation.PostContacts127(contactObjectIDList);
			return ret;
		}

		/// <summary>
		/// Converts the native results into managed forms: the uint error code becomes a
		/// TRANSFER_SENDFILE_ERROR, and a null error file name becomes an empty string.
		/// </summary>
		public bool PostFiles(string[] paths, string body, out SkyLib.TRANSFER_SENDFILE_ERROR error_code, out string error_file) {
			uint errorCodeInt;
			var ret = m_NativeConversation.PostFiles119(paths, body, out errorCodeInt, out error_file);
			// The cast is unchecked, so a code with no name in TRANSFER_SENDFILE_ERROR is still
			// returned as a number.
			error_code = (SkyLib.TRANSFER_SENDFILE_ERROR) errorCodeInt;
			// error_file is already assigned by the native out parameter; this line only replaces
			// null with "".
			error_file = error_file != null ? error_file : "";
			return ret;
		}

		public bool PostSMS(uint smsObjectID, string body) {
			var ret = m_NativeConversation.PostSMS100(smsObjectID, body);
			return ret;
		}

		public bool PostSMS(uint smsObjectID) {
			// Posts with an empty body.
			return PostSMS(smsObjectID, "");
		}

		public uint PostText(string text, bool isXML) {
			var ret = m_NativeConversation.PostText135(text, isXML);
			return ret;
		}

		public uint PostText(string text) {
			// The default treats the text as plain text (isXML false).
			return PostText(text, false);
		}

		public bool PostVideoMessage(uint videoMessageObjectID, string legacyMessage) {
			var ret = m_NativeConversation.PostVideoMessage92(videoMessageObjectID, legacyMessage);
			return ret;
		}

		public bool PostVideoMessage(uint videoMessageObjectID) {
			return PostVideoMessage(videoMessageObjectID, "");
		}

		public bool PostVoiceMessage(uint voicemailObjectID, string body) {
			var ret = m_NativeConversation.PostVoiceMessage110(voicemailObjectID, body);
			return ret;
		}

		public bool ProvideLiveSessionQualityFeedback(string questionaryID, string trackingReason, SkyLib.LIVESESSION_QUALITYRATING qualityRating, string problemTokens, string cdr_id) {
			var ret = m_NativeConversation.ProvideLiveSessionQualityFeedback95(questionaryID, trackingReason, (uint)qualityRating, problemTokens, cdr_id);
			return ret;
		}

		public bool RemoveFromInbox() {
			var ret = m_NativeConversation.RemoveFromInbox113();
			return ret;
		}

		public bool RenameTo(string name) {
			var ret = m_NativeConversation.RenameTo130(name);
			return ret;
		}

		public bool ResumeMyLiveSession() {
			var ret = m_NativeConversation.ResumeMyLiveSession97();
			return ret;
		}

		public bool RetireFrom() {
			var ret = m_NativeConversation.RetireFrom146();
			return ret;
		}

		public bool RingOthers(string[] identities, bool videoCall, string origin) {
			var ret = m_NativeConversation.RingOthers131(identities, videoCall, origin);
			return ret;
		}

		public bool RingOthers() {
			// Passes null rather than an empty array for identities, together with a voice call
			// (videoCall false) and an empty origin.
			return RingOthers(null, false, "");
		}

		public bool RingOthers(string[] identities) {
			return RingOthers(identities, false, "");
		}

		public bool RingOthers(string[] identities, bool videoCall) {
			return RingOthers(identities, videoCall, "");
		}

		public bool SendDTMF(Participant.DTMF dtmf, uint lengthInMS) {
			// The DTMF enum and the duration in milliseconds are both passed as uint.
			var ret = m_NativeConversation.SendDTMF112((uint)dtmf, lengthInMS);
			return ret;
		}

		public bool SendDTMF(Participant.DTMF dtmf) {
			// Uses a default tone length of 260 ms.
			return SendDTMF(dtmf, 260);
		}

		public bool SetAlertString(string alertString) {
			var ret = m_NativeConversation.SetAlertString114(alertString);
			return ret;
		}

		public bool SetBookmark(bool bookmark) {
			var ret = m_NativeConversation.SetBookmark122(bookmark);
			return ret;
		}

		public bool SetConsumedHorizon(uint timestamp, bool also_unconsume) {
			var ret = m_NativeConversation.SetConsumedHorizon96(timestamp, also_unconsume);
			return ret;
		}

		public bool SetConsumedHorizon(uint timestamp) {
			// By default also_unconsume is false.
			return SetConsumedHorizon(timestamp, false);
		}

		public bool SetDeferredSetup(bool deferred) {
			var ret = m_NativeConversation.SetDeferredSetup124(deferred);
			return ret;
		}

		public bool SetGuidelines(string guidelines, bool isXML) {
			var ret = m_NativeConversation.SetGuidelines94(guidelines, isXML);
			return ret;
		}

		public bool SetGuidelines(string guidelines) {
			return SetGuidelines(guidelines, false);
		}

		public bool SetMyTextStatusTo(Participant.TEXT_STATUS status) {
			var ret = m_NativeConversation.SetMyTextStatusTo143((uint)status);
			return ret;
		}

		public bool SetOption(PROPKEY propKey, uint value) {
			// Any PROPKEY can be passed here; it is sent as its numeric value and is not limited
			// to option keys.
			var ret = m_NativeConversation.SetOption108((uint)propKey, value);
			return ret;
		}

		public bool SetPassword(string password, string hint) {
			var ret = m_NativeConversation.SetPassword98(password, hint);
			return ret;
		}

		public bool SetPicture(byte[] jpeg) {
			var ret = m_NativeConversation.SetPicture142(jpeg);
			return ret;
		}

		public bool SetTopic(string topic, bool isXML) {
			var ret = m_NativeConversation.SetTopic102(topic, isXML);
			return ret;
		}

		public bool SetTopic(string topic) {
			return SetTopic(topic, false);
		}

		public uint SpawnConference(string[] identitiesToAdd) {
			var ret = m_NativeConversation.SpawnConference126(identitiesToAdd);
			return ret;
		}

		public bool StartVoiceMessage() {
			var ret = m_NativeConversation.StartVoiceMessage137();
			return ret;
		}

		public bool StopSendDTMF() {
			var ret = m_NativeConversation.StopSendDTMF103();
			return ret;
		}

		public bool Terminate() {
			var ret = m_NativeConversation.Terminate99();
			return ret;
		}

		public bool TransferLiveSession(string[] identities, string transferTopic, byte[] context) {
			var ret = m_NativeConversation.TransferLiveSession129(identities, transferTopic, context);
			return ret;
		}

		public bool TransferLiveSession(string[] identities) {
			// Defaults to an empty topic and a null context array; the two-argument overload below
			// also passes a null context.
			return TransferLiveSession(identities, "", null);
		}

		public bool TransferLiveSession(string[] identities, string transferTopic) {
			return TransferLiveSession(identities, transferTopic, null);
		}

		public bool UnPin() {
			var ret = m_NativeConversation.UnPin111();
			return ret;
		}

		public bool UnmuteMyMicrophone() {
			var ret = m_NativeConversation.UnmuteMyMicrophone115();
			return ret;
		}

		/// <summary>
		/// Receives native callbacks and forwards each one to the owning Conversation's event,
		/// building the matching EventArgs along the way.
		/// </summary>
		internal class ConversationListenerProxy: SkyLibInterop.IConversationListener {
			/// <summary>
			/// A weak reference, so the proxy alone does not keep its Conversation from being
			/// collected.
			/// </summary>
			System.WeakReference m_WeakRef;
			public ConversationListenerProxy(Conversation owner) { m_WeakRef = new System.WeakReference(owner); }

			void SkyLibInterop.IConversationListener.OnCapabilitiesChanged(bool[] capabilities) {
				// The callback is dropped without notice once the owner has been collected.
				if (m_WeakRef.IsAlive) {
					var owner = m_WeakRef.Target as Conversation;
					// When nobody has subscribed, no EventArgs object is created and nothing is
					// raised; the other callbacks below use the same check.
					if (owner.CapabilitiesChangedEvent != null) {
						var e = new OnCapabilitiesChangedEventArgs();
						e.capabilities = capabilities;
						// Handlers run inside the native callback, on whatever thread the native
						// side uses to call the listener.
						owner.CapabilitiesChangedEvent(owner, e);
					}
				}
			}

			void SkyLibInterop.IConversationListener.OnMessage(uint messageObjectID) {
				if (m_WeakRef.IsAlive) {
					var owner = m_WeakRef.Target as Conversation;
					if (owner.MessageEvent != null) {
						var e = new OnMessageEventArgs();
						e.messageObjectID = messageObjectID;
						owner.MessageEvent(owner, e);
					}
				}
			}

			/// <summary>
			/// This callback carries no data, so subscribers must re-query the participants, for
			/// example through GetParticipants.
			/// </summary>
			void SkyLibInterop.IConversationListener.OnParticipantListChange() {
				if (m_WeakRef.IsAlive) {
					var owner = m_WeakRef.Target as Conversation;
					if (owner.ParticipantListChangeEvent != null) {
						var e = new OnParticipantListChangeEventArgs();
						owner.ParticipantListChangeEvent(owner, e);
					}
				}
			}

			void SkyLibInterop.IConversationListener.OnPremiumVideoSubscriptionCheckResult(uint requestId, uint resultCode) {
				if (m_WeakRef.IsAlive) {
					var owner = m_WeakRef.Target as Conversation;
					if (owner.PremiumVideoSubscriptionCheckResultEvent != null) {
						var e = new OnPremiumVideoSubscriptionCheckResultEventArgs();
						// The raw result code is cast to PREMIUM_VIDEO_STATUS by position, so a
						// raw 1 becomes RESULT_200_OK.
						e.requestId = requestId; e.resultCode = (PREMIUM_VIDEO_STATUS) resultCode;
						owner.PremiumVideoSubscriptionCheckResultEvent(owner, e);
					}
				}
			}

			void SkyLibInterop.IConversationListener.OnSpawnConference(uint spawnedObjectID) {
				if (m_WeakRef.IsAlive) {
					var owner = m_WeakRef.Target as Conversation;
					if (owner.SpawnConferenceEvent != null) {
						var e = new OnSpawnConferenceEventArgs();
						e.spawnedObjectID = spawnedObjectID;
						owner.SpawnConferenceEvent(owner, e);
					}
				}
			}
		}

		/// <summary>
		/// Holds the capability array exactly as the native callback passed it.
		/// </summary>
		public class OnCapabilitiesChangedEventArgs : EventArgs {
			public bool[] capabilities { get; set; }
		}

		public class OnMessageEventArgs : EventArgs {
			public uint messageObjectID { get; set; }
		}

		/// <summary>
		/// Has no members, because the matching native callback passes no arguments.
		/// </summary>
		public class OnParticipantListChangeEventArgs : EventArgs {
		}

		/// <summary>
		/// requestId is passed through unchanged, while resultCode is already converted to the
		/// enum.
		/// </summary>
		public class OnPremiumVideoSubscriptionCheckResultEventArgs : EventArgs {
			public uint requestId { get; set; }
			public PREMIUM_VIDEO_STATUS resultCode { get; set; }
		}

		public class OnSpawnConferenceEventArgs : EventArgs {
			public uint spawnedObjectID { get; set; }
		}
	}
}
