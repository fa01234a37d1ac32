/*
 * Answers ICallService with a call layer that never places or tracks a call. Queries return fixed
 * values: nobody is in a call, nothing is muted, the state is CallState.None, video is off and
 * call capability is Enabled. Most Set...Action registrations neither store nor invoke the action
 * and return Disposable.Empty, so disposing them has no effect. SetCallReconnectingAction is the
 * one registration that throws instead. Many operations that would start, answer, stop or inspect
 * a real call throw NotImplementedException, so only screens that stick to the answering queries
 * and registrations work against it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Services.Events;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Interfaces.CallManagement;

namespace Cyvotra.Services.Stubs
{
    public class CallServiceStub : ICallService
    {
        public uint StartOneToOneAudioCallAsync(string participantId)
        {
            throw new NotImplementedException();
        }

        public void StopCallAsync(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Initialised with an empty handler so raising it needs no null check; nothing in this
        /// class raises it.
        /// </summary>
        public event EventHandler ParticipantListChanged = delegate { };

        /// <summary>
        /// Empty for any conversation, since no participants are tracked.
        /// </summary>
        public string FirstParticipantContactId(uint conversationOid)
        {
            return string.Empty;
        }

        public void StopOwnVideo(uint conferenceOid)
        {
            throw new NotImplementedException();
        }

        public string GetCallDisplayName(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public IDisposable SetIncomingCallNotificationAction(Action<uint, bool, List<string>> callNotificationAction)
        {
            // The callback is dropped, so no incoming call is ever announced.
            return Disposable.Empty;
        }

        public IDisposable SetParticipantVoiceStatusUpdateAction(uint conversationOid, Action<ParticipantVoiceStatus> updateAction)
        {
            return Disposable.Empty;
        }

        public IDisposable SetCallReconnectingAction(uint conversationOid, Action<bool, CallState> reconnectHandleAction)
        {
            // Unlike the other registrations, this one throws rather than returning
            // Disposable.Empty.
            throw new NotImplementedException();
        }

        public uint StartOneToOneAudioCallAsync(string participantId, string number)
        {
            throw new NotImplementedException();
        }

        public IDisposable SetCallHungUpNotificationAction(Action callHungUpNotification)
        {
            return Disposable.Empty;
        }

        public IDisposable SetCallCapabilityUpdateAction(Action<CapabilityStatus> callCapabilityUpdateAction)
        {
            return Disposable.Empty;
        }

        public IDisposable SetIsOutgoingVideoEnabledUpdateAction(Action updateAction)
        {
            return Disposable.Empty;
        }

        /// <summary>
        /// False here, while CallCapability below reports Enabled; a caller checking both sees
        /// calls allowed but video off.
        /// </summary>
        public bool IsVideoEnabled
        {
            get
            {
                return false;
            }
        }

        public bool GetIsOutgoingVideoEnabled(uint conversationOid)
        {
            return false;
        }

        public bool GetIsMuted(uint conversationOid)
        {
            return false;
        }

        /// <summary>
        /// Does nothing, so GetIsMuted keeps returning false after a toggle.
        /// </summary>
        public void ToggleMuted(uint conversationOid)
        {
        }

        /// <summary>
        /// Toggling outgoing video throws, although GetIsOutgoingVideoEnabled answers false without
        /// error.
        /// </summary>
        public void ToggleOutgoingVideo(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public bool GetIsInCall(uint conversationOid)
        {
            return false;
        }

        public uint GetConversationOid(string participantId)
        {
            // Zero for every participant id.
            return default(uint);
        }

        public IDisposable SetStatusUpdateAction(Action<uint, CallState> statusUpdateAction, uint conversationOid)
        {
            return Disposable.Empty;
        }

        public IDisposable SetMuteStatusUpdateAction(Action<uint, bool> muteStatusUpdateAction, uint conversationOid)
        {
            return Disposable.Empty;
        }

        public CallState GetCallState(uint conversationOid)
        {
            // None for every id, which matches GetIsInCall returning false.
            return CallState.None;
        }

        public void AnswerOneToOneCallWithAudio(uint conversationId)
        {
            throw new NotImplementedException();
        }

        public void AnswerOneToOneCallWithVideo(uint conversationId)
        {
            throw new NotImplementedException();
        }

        public bool SendDtmfTone(DtmfTone dtmfTone, uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public CapabilityStatus CallCapability
        {
            get { return CapabilityStatus.Enabled; }
        }

        public LeaveReason GetLeaveReason(uint conversationId)
        {
            throw new NotImplementedException();
        }

        public bool IsFailedCall(uint conversationId)
        {
            throw new NotImplementedException();
        }

        public IDisposable SetLeaveReasonUpdateAction(uint conversationOid, Action leaveReasonUpdateAction)
        {
            return Disposable.Empty;
        }

        /// <summary>
        /// Throws NotImplementedException, even though the matching registrations returned
        /// normally.
        /// </summary>
        public void RemoveActions(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public uint StartOneToOneVideoCallAsync(string participantId)
        {
            throw new NotImplementedException();
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Unit of thought.")]
        public event EventHandler<CallStateChangedEventArgs> IsInCallChanged = delegate {};

        public bool GetCanToggleOutgoingVideo(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public bool IsConversationUpgradedfromOneToOne(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public void CheckAndTriggerIncommingConferenceCall(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public bool IsDialog(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public string OtherEndContactId(uint conversationId)
        {
            throw new NotImplementedException();
        }

        public int GetNumberOfParticipantsInCall(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public string GetGroupCallCreator(uint conversationOid)
        {
            throw new NotImplementedException();
        }

        public IDisposable SetConferenceCallUpgradeAction(uint conversationOid, Action<uint> conferenceUpgradeAction)
        {
            return Disposable.Empty;
        }
    }
}
