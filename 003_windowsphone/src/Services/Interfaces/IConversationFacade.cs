using System;
using System.Collections.Generic;
using Cyvotra.Events;
using Cyvotra.Services.Enums;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates conversation features.
    /// </summary>
    public interface IConversationFacade
    {
        /// <summary>
        /// Unique data object identifier
        /// </summary>
        uint Oid { get; }

        /// <summary>
        /// A human-readable name for the Conversation object that can be used to display to users. Can be modified by users to, for instance, name conferences.
        /// </summary>
        string DisplayName { get; }


        /// <summary>
        /// True if the output conversation is a dialog (peer to peer).
        /// </summary>
        bool Dialog { get; }

        /// <summary>
        /// True if this conversation is retired.
        /// </summary>
        bool IsRetired { get; }

        /// <summary>
        /// True if this conversation is upgraded from one to one conversation.
        /// </summary>
        bool IsUpgradedFromOneToOne { get; set; }

        /// <summary>
        /// A live status of the call: when running, the CallStatus property indicates whether the call is ringing locally, is being made out, or is in progress.
        /// </summary>
        LocalLiveStatus CallStatus { get; }

        /// <summary>
        /// Returns the participants in this conversation.
        /// </summary>
        IEnumerable<IParticipantFacade> Participants { get; }

        /// <summary>
        /// Returns the self-participant in this conversation.
        /// </summary>
        IParticipantFacade SelfParticipant { get; }

        /// <summary>
        /// Recent messages in this conversation.
        /// </summary>
        IEnumerable<IMessageFacade> RecentMessages { get; }

        /// <summary>
        /// Returns the number messages in the conversation, which have sent and that the user has not yet read
        /// (the number of Message objects that are not consumed; the IsConsumed attribute of these Message objects is True).
        /// </summary>
        uint UnconsumedNormalMessageCount { get; }        

        /// <summary>
        /// Whether the microphone is muted or not.
        /// </summary>
        bool IsMuted { get; set; }


        /// <summary>
        /// Whether the conversation contains incoming video call
        /// </summary>
        bool IsIncomingVideoCall { get; }

        /// <summary>
        /// Whether the outgoing video of conversation is enabled.
        /// </summary>
        bool IsOutgoingVideoEnabled { get; }

        /// <summary>
        /// Whether is audio call or video.
        /// </summary>
        VideoCallKind VideoCallKind { get; }

        /// <summary>
        /// Last timestamp of this conversation.
        /// </summary>
        DateTime LastActivityTimestamp { get; }

        /// <summary>
        /// The time when the conversation was created
        /// </summary>
        DateTime CreationTimestamp { get; }

        /// <summary>
        /// Time of last read message in this conversation.
        /// </summary>
        DateTime ConsumedHorizon { get; set; }

        /// <summary>
        /// IM-name of the creator of this conversation data object.
        /// </summary>
        string Creator { get; }

        #region EVENTS

        /// <summary>Occurs when any message is posted, or received, or is consumed.</summary>
        event EventHandler<MessageEventArgs> MessageChanged;

        /// <summary>Occurs when the display name has changed.</summary>
        event EventHandler<ConversationDisplayNameChangeArgs> DisplayNameChanged;

        /// <summary>Occurs when the call status has changed.</summary>
        event EventHandler<CallStatusChangedEventArgs> CallStatusChanged;

        /// <summary>Occurs when the microphone mute/unmute status has changed.</summary>
        event EventHandler<CallMuteStatusChangedEventArgs> CallMuteStatusChanged;

        /// <summary>Occurs when the reason of calls leave has changed.</summary>
        event EventHandler LastLeaveReasonChanged;

        /// <summary>Occurs when the last timestamp of the conversation changed.</summary>
        event EventHandler<LastActivityTimestampChangedEventArgs> LastActivityTimestampChanged;

        /// <summary>Occurs when a 1-1 conversation is upgraded to a conference.</summary>
        event EventHandler<ConferenceUpgradeEventArgs> ConversationUpgradedToConference;

        /// <summary>Occurs the consumption horizon of the conversation has changed.</summary>
        event EventHandler ConsumptionHorizonChanged;

        /// <summary>Occurs when one unconsumed message have been detected.</summary>
        event EventHandler UnconsumedMessageCountChanged;

        /// <summary>Occurs when the user is retired.</summary>
        event EventHandler Retired;

        /// <summary>
        /// These three events carry no data, so handlers must re-read the facade's state.
        /// </summary>
        event EventHandler IsOutgoingVideoEnabledChanged;
        event EventHandler ParticipantListChanged;
        event EventHandler ReconnectOngoingCall;

        #endregion EVENTS

        /// <summary>
        /// Returns the Message object of the conversation that has the specified OID.
        /// </summary>
        IMessageFacade GetMessageByOid(uint oid);

        /// <summary>
        /// Returns message oids, resolved one at a time with GetMessageByOid.
        /// </summary>
        List<uint> GetMessageOidsSince(DateTime timestamp);

        /// <summary>
        /// Sends a message to the conversation as a normal message
        /// </summary>
        uint PostTextMessage(string text);

        /// <summary>
        /// Plays a dtmf-tone. This tone will be transmitted in the call and played at the peer end.
        /// </summary>
        bool SendDtmfTone(DtmfTone dtmfTone);

        /// <summary>
        /// Starts an Own Video
        /// </summary>
        void StartVideoCall();

        /// <summary>
        /// Starts an Own audio.
        /// </summary>
        void StartAudioCall(string number);

        /// <summary>
        /// Overload without a number, next to StartAudioCall(string).
        /// </summary>
        void StartAudioCall();

        /// <summary>
        /// Ends an a call in this conversation.
        /// </summary>
        bool StopAudioCall();

        /// <summary>
        /// Ends an audio call in this conversation optionally posts voice messages.
        /// </summary>
        bool StopAudioCall(bool postVoiceAutoResponse);

        /// <summary>
        /// Answers an inbound audio call to a conversation.
        /// </summary>
        void JoinIncomingAudioCall();

        /// <summary>
        /// Answers an inbound video call to a conversation.
        /// </summary>
        void JoinIncomingVideoCall();

        /// <summary>
        /// Flips the current state; read IsOutgoingVideoEnabled and watch
        /// IsOutgoingVideoEnabledChanged for the result.
        /// </summary>
        void ToggleOutgoingVideo();

        /// <summary>
        /// Make the user retire from that conversation.
        /// </summary>
        void RetireFrom();

        /// <summary>
        /// DisplayName has no setter here.
        /// </summary>
        void SetTopic(string topic);       

        /// <summary>
        /// Invites other users to this conversation.
        /// </summary>
        /// <param name="identitiesToAdd">IM-Names of the users to be invited.</param>
        uint SpawnConference(string[] identitiesToAdd);

        /// <summary>
        /// Adds new consumers to the conversation.
        /// </summary>
        void AddConsumers(string[] newParticipantIds);

        /// <summary>
        /// A single message, while RecentMessages yields several.
        /// </summary>
        IMessageFacade GetMostRecentMessage();


        /// <summary>
        /// Stops own video directly, unlike ToggleOutgoingVideo, which depends on the current
        /// state.
        /// </summary>
        void StopOwnVideo();
        /// <summary>
        /// Oid of the voice message in progress; pass it to PostVoiceMessage, whose bool result
        /// tells whether posting worked.
        /// </summary>
        uint ActiveVoiceMessageOid { get; }
        bool PostVoiceMessage(uint oid);
    }
}
