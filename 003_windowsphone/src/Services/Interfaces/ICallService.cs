/*
 * Declares call control keyed by conversation OID: starting one-to-one audio or video calls,
 * answering, muting, toggling outgoing video, sending DTMF tones and ending calls. State changes
 * are delivered through Set...Action registrations that return an IDisposable handle. Some
 * registrations are per conversation and some are global. The start methods return the OID that
 * later calls take as their key. GetConversationOid maps a participant id to that key, and
 * RemoveActions takes the same OID.
 */
using System;
using System.Collections.Generic;
using Cyvotra.Common;
using Cyvotra.Services.Events;
using Cyvotra.Services.Interfaces.CallManagement;

namespace Cyvotra.Services.Interfaces
{
    public interface ICallService
    {
        CapabilityStatus CallCapability { get; }

        /// <summary>
        /// The getters and toggles for mute and outgoing video work per conversation OID.
        /// </summary>
        bool GetIsMuted(uint conversationOid);
        void ToggleMuted(uint conversationOid);
        bool GetIsOutgoingVideoEnabled(uint conversationOid);
        void ToggleOutgoingVideo(uint conversationOid);
        bool GetIsInCall(uint conversationOid);
        /// <summary>
        /// GetLeaveReason and IsFailedCall both read how the call in a conversation ended.
        /// </summary>
        LeaveReason GetLeaveReason(uint conversationId);
        bool IsFailedCall(uint conversationId);
        /// <summary>
        /// Returns the conversation OID right away even though the call is set up asynchronously,
        /// so callers can register status actions for that OID at once.
        /// </summary>
        uint StartOneToOneAudioCallAsync(string participantId);
        void StopCallAsync(uint conversationOid);
        /// <summary>
        /// A global registration, not tied to a conversation. The callback gets a conversation OID,
        /// a flag and a list of strings.
        /// </summary>
        IDisposable SetIncomingCallNotificationAction(Action<uint, bool, List<string>> callNotificationAction);
        IDisposable SetCallHungUpNotificationAction(Action callHungUpNotification);

        /// <summary>
        /// Per-conversation registration. statusUpdateAction receives the OID and the new
        /// CallState.
        /// </summary>
        IDisposable SetStatusUpdateAction(
            Action<uint, CallState> statusUpdateAction, uint conversationOid);

        IDisposable SetMuteStatusUpdateAction(Action<uint, bool> muteStatusUpdateAction, uint conversationOid);

        /// <summary>
        /// Maps a participant identity to the conversation OID that the other members take as their
        /// key.
        /// </summary>
        uint GetConversationOid(string participantId);
        void AnswerOneToOneCallWithAudio(uint conversationId);
        void AnswerOneToOneCallWithVideo(uint conversationId);
        bool SendDtmfTone(DtmfTone dtmfTone, uint conversationOid);
        IDisposable SetLeaveReasonUpdateAction(uint conversationOid, Action leaveReasonUpdateAction);
        void RemoveActions(uint conversationOid);
        CallState GetCallState(uint conversationOid);
        uint StartOneToOneVideoCallAsync(string participantId);
        IDisposable SetCallCapabilityUpdateAction(Action<CapabilityStatus> callCapabilityUpdateAction);
        IDisposable SetIsOutgoingVideoEnabledUpdateAction(Action updateAction);
        IDisposable SetParticipantVoiceStatusUpdateAction(uint conversationOid, Action<ParticipantVoiceStatus> updateAction);
        IDisposable SetConferenceCallUpgradeAction(uint conversationOid, Action<uint> conferenceUpgradeAction);

        IDisposable SetCallReconnectingAction(uint conversationOid, Action<bool, CallState> reconnectHandleAction);

        /// <summary>
        /// Overload that takes a number next to the participant id.
        /// </summary>
        uint StartOneToOneAudioCallAsync(string participantId, string number);
        string GetGroupCallCreator(uint conversationOid);
        int GetNumberOfParticipantsInCall(uint conversationOid);
        bool IsDialog(uint conversationOid);
        bool IsConversationUpgradedfromOneToOne(uint conversationOid);
        void CheckAndTriggerIncommingConferenceCall(uint conversationOid);
        /// <summary>
        /// Plain events that run alongside the action registrations. IsInCallChanged carries
        /// CallStateChangedEventArgs.
        /// </summary>
        event EventHandler<CallStateChangedEventArgs> IsInCallChanged;
        event EventHandler ParticipantListChanged;
        string FirstParticipantContactId(uint conversationOid);
        void StopOwnVideo(uint conferenceOid);
        string GetCallDisplayName(uint conversationOid);
    }
}
