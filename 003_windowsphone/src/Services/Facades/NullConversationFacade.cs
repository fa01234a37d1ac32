/*
 * Implements IConversationFacade as a conversation with no messages, participants or live call.
 * Message lookups hand back new NullMessageFacade instances, OID-returning calls give 0, and call,
 * mute and stop operations either do nothing or report true. The collection properties are always
 * empty, SelfParticipant is null, and the video-related getters report no video. Settable
 * properties such as Oid, DisplayName and IsMuted are auto-properties that hold what is assigned;
 * the fixed getters and methods never consult them.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
    public class NullConversationFacade : IConversationFacade
    {
        public IMessageFacade GetMessageByOid(uint oid)
        {
            // Returns a fresh NullMessageFacade whatever the oid, so callers get a non-null
            // object, but its Conversation property is left unset and so is null.
            return new NullMessageFacade();
        }

        public List<uint> GetMessageOidsSince(System.DateTime timestamp)
        {
            // A new empty list on each call, so a caller that adds to it does not affect later
            // results.
            return new List<uint>();
        }

        public uint GetLatestMessageOid()
        {
            // 0 is returned both here and from PostTextMessage, so a posted text yields the same
            // OID as "latest message".
            return 0;
        }

        public uint PostTextMessage(string text)
        {
            return 0;
        }

        public bool SendDtmfTone(DtmfTone dtmfTone)
        {
            // Reports the tone as sent for any DtmfTone value without doing anything.
            return true;
        }

        public void StartAudioCall(string number)
        {
        }

        public void StartAudioCall()
        {
            
        }

        public void StartVideoCall()
        {
        }

        public bool StopAudioCall()
        {
            return true;
        }

        public bool StopAudioCall(bool postVoiceAutoResponse)
        {
            return true;
        }

        public void JoinIncomingAudioCall()
        {
        }

        public void JoinIncomingVideoCall()
        {
        }

        public void ToggleOutgoingVideo()
        {
        }

        public bool MuteConversation()
        {
            return true;
        }

        public bool UnmuteConversation()
        {
            return true;
        }

        public bool GetMutedStatus()
        {
            // Answers true independently of the IsMuted property: right after construction
            // GetMutedStatus() is true while IsMuted is false.
            return true;
        }

        public void RetireFrom()
        {
        }

        public void SetTopic(string topic)
        {
        }

        public uint SpawnConference(string[] identitiesToAdd)
        {
            // The identities are ignored and 0 is returned as the new conversation's OID.
            return 0;
        }

        public void AddConsumers(string[] newParticipantIds)
        {
        }

        public IMessageFacade GetMostRecentMessage()
        {
            return new NullMessageFacade();
        }

        public void StopOwnVideo()
        {
        }

        public bool IsVideoEnabled { get; set; }

        public uint Oid { get; set; }

        public string DisplayName { get; set; }

        public bool Dialog { get; set; }

        public bool IsRetired { get; set; }

        public bool IsUpgradedFromOneToOne { get; set; }

        public LocalLiveStatus CallStatus { get; set; }

        public IEnumerable<IParticipantFacade> Participants
        {
            // Enumerable.Empty yields a shared empty sequence, so enumerating it is cheap and
            // never null.
            get { return Enumerable.Empty<IParticipantFacade>(); }
        }

        public IParticipantFacade SelfParticipant
        {
            // Null rather than a NullParticipantFacade, so callers must check before
            // dereferencing.
            get { return null; }
        }

        public IEnumerable<IMessageFacade> RecentMessages
        {
            get { return Enumerable.Empty<IMessageFacade>(); }
        }

        public uint UnconsumedNormalMessageCount { get; set; }

        public bool IsMuted { get; set; }

        public bool IsIncomingVideoCall
        {
            get { return false; }
        }

        public bool IsUpgradedToConference { get; set; }

        public uint ActiveVoiceMessageOid
        {
            get { return 0; }
        }

        public string Creator
        {
            get { return string.Empty; }
        }

        public bool IsOutgoingVideoEnabled
        {
            get { return false; }
        }

        public VideoCallKind VideoCallKind
        {
            get { return VideoCallKind.None; }
        }

        public System.DateTime LastActivityTimestamp { get; set; }

        public System.DateTime CreationTimestamp { get; set; }

        public System.DateTime ConsumedHorizon { get; set; }

        public bool PostVoiceMessage(uint oid)
        {
            return true;
        }

        public event System.EventHandler<MessageEventArgs> MessageChanged;

        public event System.EventHandler<ConversationDisplayNameChangeArgs> DisplayNameChanged;

        public event System.EventHandler<CallStatusChangedEventArgs> CallStatusChanged;

        public event System.EventHandler<CallMuteStatusChangedEventArgs> CallMuteStatusChanged;

        public event System.EventHandler LastLeaveReasonChanged;

        public event System.EventHandler<LastActivityTimestampChangedEventArgs> LastActivityTimestampChanged;

        /// <summary>
        /// Starts with a no-op handler so the backing delegate is non-null; ParticipantListChanged
        /// and ReconnectOngoingCall do the same, while the other events start null.
        /// </summary>
        public event System.EventHandler<ConferenceUpgradeEventArgs> ConversationUpgradedToConference = (a, c) => { /*No-Op*/ };

        public event System.EventHandler ConsumptionHorizonChanged;

        public event System.EventHandler UnconsumedMessageCountChanged;

        public event System.EventHandler Retired;

        public event System.EventHandler IsOutgoingVideoEnabledChanged;

        public event System.EventHandler ParticipantListChanged = (a, c) => { /*No-Op*/ };

        public event System.EventHandler ReconnectOngoingCall = (a, c) => { /*No-Op*/ };
    }
}
