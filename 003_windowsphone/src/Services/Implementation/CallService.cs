/*
 * Runs voice and video calls over conversations fetched from the repository and passes
 * conversation and participant events on to registered callbacks. Subscribing to the collection's
 * Added and Removed events hooks each conversation's CallStatusChanged handler. Per-call handlers
 * are attached when a call starts or an incoming call is announced, and detached when the tracked
 * call ends or is upgraded to a conference. State shared across all conversations:
 * currentCallState, conversationOidCurrentlyInCall (0 means none) and callCapability, which goes
 * Disabled while a call is placed or ringing and returns to Enabled once no conversation is live.
 * Each Set*Action method returns an IDisposable that unregisters its callback.
 */
namespace Cyvotra.Services.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Services.Enums;
    using Services.Interfaces;
    using Cyvotra.Common;
    using Cyvotra.Services.Events;
    using Cyvotra.Services.Interfaces.CallManagement;

    public sealed class CallService : ICallService
    {
        private readonly IConversationRepository conversationRepository;
        private readonly IConversationCollection conversations;
        private readonly IAccountService accountService;
        private readonly IProximityPowerManagementFacade proximityPowerManagementFacade;
        /// <summary>
        /// Holds one status callback per conversation oid; registering again for the same oid
        /// replaces the earlier one, and disposing any handle for that oid removes whichever
        /// callback is current.
        /// </summary>
        private readonly Dictionary<uint, Action<uint, CallState>> callStatusUpdateActions = new Dictionary<uint, Action<uint, CallState>>();
        private readonly Dictionary<uint, Action<bool, CallState>> callStatusReconnectingActions = new Dictionary<uint, Action<bool, CallState>>();
        private readonly Dictionary<uint, Action<uint, bool>> callMuteStatusUpdateActions = new Dictionary<uint, Action<uint, bool>>();
        /// <summary>
        /// Callbacks here are invoked without a null check, so a registration must not pass null.
        /// </summary>
        private readonly Dictionary<uint, Action<ParticipantVoiceStatus>> participantVoiceStatusActions = new Dictionary<uint, Action<ParticipantVoiceStatus>>();
        private readonly Dictionary<uint, Action<uint>> conferenceCallUpgradeActions = new Dictionary<uint, Action<uint>>();
        private readonly Dictionary<uint, Action> leaveReasonUpdateActions = new Dictionary<uint, Action>();
        /// <summary>
        /// Capability callbacks sit in a set, so adding the same delegate twice keeps one entry;
        /// every entry is called on each capability update.
        /// </summary>
        private readonly ThreadSafeHashSet<Action<CapabilityStatus>> isCallCapableUpdateActions = new ThreadSafeHashSet<Action<CapabilityStatus>>();
        private readonly ThreadSafeHashSet<Action> isOutgoingVideoEnabledUpdatedActions = new ThreadSafeHashSet<Action>();
        /// <summary>
        /// Dispose unhooks only when this guard's CanDispose reports true.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("CallService");
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        /// <summary>
        /// Single slot: a new registration replaces the previous callback, and disposing any handle
        /// clears the slot.
        /// </summary>
        private Action<uint, bool, List<string>> incomingCallNotificationAction;
        /// <summary>
        /// Starts Enabled, so the first ringing conversation is announced rather than passed to
        /// call forwarding.
        /// </summary>
        private CapabilityStatus callCapability = CapabilityStatus.Enabled;
        
        private Action hungUpCallNotificationAction;
        /// <summary>
        /// Last state passed to status callbacks, shared by all conversations; a change handler
        /// only notifies when the new state differs from this value.
        /// </summary>
        private CallState currentCallState;
        private bool proximitySensorEnabled;
        /// <summary>
        /// Oid of the conversation treated as the active call; 0 means none, set by the first
        /// status change while 0 or by a conference upgrade, and cleared in ResetCallDetails.
        /// </summary>
        private uint conversationOidCurrentlyInCall;

        /// <summary>
        /// Events start with empty handlers so they can be invoked without a null check.
        /// </summary>
        public event EventHandler<CallStateChangedEventArgs> IsInCallChanged = (a, b) => { };

        public event EventHandler ParticipantListChanged = (a, b) => { };

        public CallService(IConversationRepository conversationRepository, IConversationCollection conversations, IAccountService accountService, IProximityPowerManagementFacade proximityPowerManagementFacade)
        {
            VerifyArgument.IsNotNull(conversationRepository, "conversationRepository");
            VerifyArgument.IsNotNull(conversations, "conversations");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(proximityPowerManagementFacade, "proximityPowerManagementFacade");

            this.conversationRepository = conversationRepository;
            this.conversations = conversations;
            this.accountService = accountService;
            this.proximityPowerManagementFacade = proximityPowerManagementFacade;
            // Hooks the collection events here; their removal is queued on delegatedDisposables so
            // Dispose can undo it.
            this.InitializeEventHandlers();
        }

        public void Dispose()
        {
            // Dispose removes only the collection subscriptions; handlers already attached to
            // individual conversations stay in place.
            if (this.disposeGuard.CanDispose)
            {
                this.delegatedDisposables.Dispose();
            }
        }

        /// <summary>
        /// Returns first participant contact id for the given conversation
        /// </summary>
        /// <param name="conversationOid">conversation oid</param>
        /// <returns>first participant contact id</returns>
        public string FirstParticipantContactId(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            // With no participants this throws InvalidOperationException instead of returning
            // null.
            if (conversation.Participants.Any())
            {
                return conversation.Participants.First().Identity;
            }

            throw new InvalidOperationException("No participants found for ConversationOid: " + conversationOid);
        }

        /// <summary>
        /// Stops the own video.
        /// </summary>
        /// <param name="conferenceOid">The conference oid.</param>
        public void StopOwnVideo(uint conferenceOid)
        {
            var conversation = this.conversationRepository.GetByOid(conferenceOid);
            conversation.StopOwnVideo();
        }

        /// <summary>
        /// Gets the Call display name from the given conversationOid.
        /// </summary>
        public string GetCallDisplayName(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return conversation.DisplayName;
        }

        /// <summary>
        /// Toggles the call's outgoing video.
        /// </summary>
        public void ToggleOutgoingVideo(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            conversation.ToggleOutgoingVideo();
        }

        /// <summary>
        /// Gets the Call details for the given conversation - whether the call is in progress or not.
        /// </summary>
        public bool GetIsInCall(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            // Only live and both hold states count as in call; Starting, RingingForMe and voice
            // message states return false.
            return conversation.CallStatus == LocalLiveStatus.ImLive ||
                conversation.CallStatus == LocalLiveStatus.OnHoldLocally ||
                conversation.CallStatus == LocalLiveStatus.OnHoldRemotely;
        }

        /// <summary>
        /// Provides whether the outgoing video is enabled for the given conversation.
        /// </summary>
        public bool GetIsOutgoingVideoEnabled(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return conversation.IsOutgoingVideoEnabled;
        }

        /// <summary>
        /// Provides whether the mute is enabled for the given conversation.
        /// </summary>
        public bool GetIsMuted(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return conversation.IsMuted;
        }

        /// <summary>
        /// Toggles the call's mute based on the conversationOid.
        /// </summary>
        public void ToggleMuted(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            // Flips the flag on the conversation; mute callbacks fire only if the conversation
            // then raises CallMuteStatusChanged.
            conversation.IsMuted = !conversation.IsMuted;
        }

        /// <summary>
        /// Sends dtmf tone for the DTMF int passed in
        /// </summary>
        /// <param name="dtmfTone">dtmf numeric tone to be passed</param>
        /// <param name="conversationOid">conversation identity for which call should be sent</param>
        /// <returns>true if dtmf is successfully processed</returns>
        public bool SendDtmfTone(DtmfTone dtmfTone, uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return conversation.SendDtmfTone(dtmfTone);
        }

        /// <summary>
        /// Starts the call with a given participant for one to one call
        /// </summary>
        /// <param name="participantId">participant id with whom call is to be initiated</param>
        /// <returns>conversation oid created for the call</returns>
        public uint StartOneToOneAudioCallAsync(string participantId)
        {
            // Call start sequence: resolve the one-to-one conversation, attach call handlers
            // before starting so events raised by the start are caught, then disable capability so
            // a ringing call arriving meanwhile goes to forwarding instead of being announced.
            VerifyArgument.IsNotNullOrEmpty(participantId, "participantId");
            var conversation = this.conversationRepository.GetByParticipantIdentities(new[] { participantId });
            this.InitializeCallEventsHandlers(conversation);
            conversation.StartAudioCall();
            this.CallCapabilityUpdated(CapabilityStatus.Disabled);
            return conversation.Oid;
        }

        public IDisposable SetConferenceCallUpgradeAction(uint conversationOid, Action<uint> conferenceUpgradeAction)
        {
            // Indexer assignment adds or replaces the callback for this oid; the disposable
            // removes the oid's entry whatever it holds by then.
            this.conferenceCallUpgradeActions[conversationOid] = conferenceUpgradeAction;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.conferenceCallUpgradeActions[conversationOid] = null;
                this.conferenceCallUpgradeActions.Remove(conversationOid);
            });
        }

        public IDisposable SetCallReconnectingAction(uint conversationOid, Action<bool, CallState> reconnectHandleAction)
        {
            // The stored callback is called by Conversation_ReconnectOngoingCall with the outgoing
            // video flag and the Starting state.
            this.callStatusReconnectingActions[conversationOid] = reconnectHandleAction;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.callStatusReconnectingActions[conversationOid] = null;
                this.callStatusReconnectingActions.Remove(conversationOid);
            });
        }

        /// <summary>
        /// Starts the call with a given participant for one to one call
        /// </summary>
        /// <param name="participantId">participant id with whom call is to be initiated</param>
        /// <param name="number">number of pstn Id</param>
        /// <returns>conversation oid created for the call</returns>
        public uint StartOneToOneAudioCallAsync(string participantId, string number)
        {
            VerifyArgument.IsNotNullOrEmpty(participantId, "participantId");
            var conversation = this.conversationRepository.GetByParticipantIdentities(new[] { participantId });
            this.InitializeCallEventsHandlers(conversation);
            conversation.StartAudioCall(number);
            this.CallCapabilityUpdated(CapabilityStatus.Disabled);
            return conversation.Oid;
        }

        /// <summary>
        /// Starts the oneToOne video call.
        /// </summary>
        /// <param name="participantId">The participant id.</param>
        /// <returns>The conversationOid</returns>
        public uint StartOneToOneVideoCallAsync(string participantId)
        {
            // Same sequence as the audio overloads, but starts the conversation's video call.
            VerifyArgument.IsNotNullOrEmpty(participantId, "participantId");
            var conversation = this.conversationRepository.GetByParticipantIdentities(new[] { participantId });
            this.InitializeCallEventsHandlers(conversation);
            conversation.StartVideoCall();
            this.CallCapabilityUpdated(CapabilityStatus.Disabled);
            return conversation.Oid;
        }

        public void StopCallAsync(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            // Chooses how to end by current status: while recording a voice message the message is
            // posted instead of the call being stopped; with no status nothing is done; any other
            // status stops the audio call.
            switch (conversation.CallStatus)
            {
                case LocalLiveStatus.RecordingVoiceMessage:
                    {
                        // A failed post leaves the conversation as it is; both the early return
                        // and the break end the method.
                        if (!conversation.PostVoiceMessage(conversation.ActiveVoiceMessageOid))
                        {
                            return;
                        }
                    }
                    
                    break;

                case LocalLiveStatus.None:
                    break;
                    
                default:
                    {
                        conversation.StopAudioCall();
                    }
                    
                    break;
            }
        }

        public IDisposable SetIncomingCallNotificationAction(Action<uint, bool, List<string>> callNotificationAction)
        {
            this.incomingCallNotificationAction = callNotificationAction;
            // Disposing clears the slot even when a later registration has replaced this callback.
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.incomingCallNotificationAction = null;
            });
        }

        /// <summary>
        /// Determines whether the conversationOid passed in is converted to Conference call with multiple participants
        /// </summary>
        public bool IsConversationUpgradedfromOneToOne(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return conversation.IsUpgradedFromOneToOne;
        }

        public void CheckAndTriggerIncommingConferenceCall(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            // Announces only when capability is Enabled; otherwise nothing happens, unlike
            // Conversations_Added, which forwards in that case.
            if (this.CallCapability == CapabilityStatus.Enabled)
            {
                this.NotifyIncomingCall(conversation);
            }
        }

        public IDisposable SetCallHungUpNotificationAction(Action callHungUpNotification)
        {
            // Invoked by ResetCallDetails each time the tracked call reaches NotInCall.
            this.hungUpCallNotificationAction = callHungUpNotification;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.hungUpCallNotificationAction = null;
            });
        }

        /// <summary>
        /// Sets the call capable update action to be fired when call capability is changed.
        /// </summary>
        /// <param name="callCapabilityUpdateAction">Event to be fired as on when call capability changes happens</param>
        /// <returns>Disposable to remove the action</returns>
        public IDisposable SetCallCapabilityUpdateAction(Action<CapabilityStatus> callCapabilityUpdateAction)
        {
            // Must be non-null because CallCapabilityUpdated invokes every entry without checking.
            VerifyArgument.IsNotNull(callCapabilityUpdateAction, "callCapableUpdateAction");
            this.isCallCapableUpdateActions.Add(callCapabilityUpdateAction);
            return Microsoft.Phone.Reactive.Disposable.Create(
                () =>
                {
                    this.isCallCapableUpdateActions.Remove(callCapabilityUpdateAction);
                });
        }

        /// <summary>
        /// Answers the onetoone call with audio.
        /// </summary>
        /// <param name="conversationId">The conversation id.</param>
        public void AnswerOneToOneCallWithAudio(uint conversationId)
        {
            // Answering attaches no handlers and leaves capability alone; NotifyIncomingCall has
            // already done both when the call was announced.
            var conversation = this.conversationRepository.GetByOid(conversationId);
            conversation.JoinIncomingAudioCall();
        }

        /// <summary>
        /// Answers the onetoone call with video.
        /// </summary>
        /// <param name="conversationId">The conversation id.</param>
        public void AnswerOneToOneCallWithVideo(uint conversationId)
        {
            var conversation = this.conversationRepository.GetByOid(conversationId);
            conversation.JoinIncomingVideoCall();
        }

        /// <summary>
        /// Sets the call status update action.
        /// </summary>
        /// <param name="statusUpdateAction">The Action to fire, on call status update.</param>
        /// <param name="conversationOid">The conversationOid thats part of the call.</param>
        /// <returns>Disposable to remove the action</returns>
        public IDisposable SetStatusUpdateAction(Action<uint, CallState> statusUpdateAction, uint conversationOid)
        {
            this.callStatusUpdateActions[conversationOid] = statusUpdateAction;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.callStatusUpdateActions[conversationOid] = null;
                this.callStatusUpdateActions.Remove(conversationOid);
            });
        }

        /// <summary>
        /// Sets the mute status update action for the given conversation.
        /// </summary>
        public IDisposable SetMuteStatusUpdateAction(Action<uint, bool> muteStatusUpdateAction, uint conversationOid)
        {
            this.callMuteStatusUpdateActions[conversationOid] = muteStatusUpdateAction;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.callMuteStatusUpdateActions[conversationOid] = null;
                this.callMuteStatusUpdateActions.Remove(conversationOid);
            });
        }

        public IDisposable SetLeaveReasonUpdateAction(uint conversationOid, Action leaveReasonUpdateAction)
        {
            // Required because Conversation_LastLeaveReasonChanged invokes the stored action
            // without a null check.
            VerifyArgument.IsNotNull(leaveReasonUpdateAction);
            this.leaveReasonUpdateActions[conversationOid] = leaveReasonUpdateAction;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.leaveReasonUpdateActions[conversationOid] = null;
                this.leaveReasonUpdateActions.Remove(conversationOid);
            });
        }

        /// <summary>
        /// Sets the IsOutgoingVideoEnabled update action to be fired when the IsOutgoingVideoEnabled state changes.
        /// </summary>
        /// <param name="updateAction">Event to be fired as on when the IsOutgoingVideoEnabled state changes</param>
        /// <returns>Disposable to remove the action</returns>
        public IDisposable SetIsOutgoingVideoEnabledUpdateAction(Action updateAction)
        {
            VerifyArgument.IsNotNull(updateAction, "updateAction");
            // Called with no arguments; callbacks must read GetIsOutgoingVideoEnabled themselves
            // to learn the new value.
            this.isOutgoingVideoEnabledUpdatedActions.Add(updateAction);
            return Microsoft.Phone.Reactive.Disposable.Create(
                () =>
                {
                    this.isOutgoingVideoEnabledUpdatedActions.Remove(updateAction);
                });
        }

        /// <summary>
        /// Sets the participant voice status update action.
        /// </summary>
        /// <param name="updateAction">The Action to fire, on participant voice status update.</param>
        /// <param name="conversationOid">The conversationOid thats part of the call.</param>
        /// <returns>Disposable to remove the action</returns>
        public IDisposable SetParticipantVoiceStatusUpdateAction(uint conversationOid, Action<ParticipantVoiceStatus> updateAction)
        {
            // Used by both OnParticipantAudioStatusChanged and UpdateParticipantVoiceStatus, which
            // invoke it without a null check.
            this.participantVoiceStatusActions[conversationOid] = updateAction;
            return Microsoft.Phone.Reactive.Disposable.Create(() =>
            {
                this.participantVoiceStatusActions[conversationOid] = null;
                this.participantVoiceStatusActions.Remove(conversationOid);
            });
        }

        /// <summary>
        /// Gets the conversation oid based on the participant id.
        /// </summary>
        public uint GetConversationOid(string participantId)
        {
            // Looks the conversation up by this single identity; the argument is not checked here,
            // unlike the call start methods.
            var conversation = this.conversationRepository.GetByParticipantIdentities(new[]
                {
                    participantId
                });
            return conversation.Oid;
        }

        /// <summary>
        /// Gets the lastLeaveReason for the given conversation..
        /// </summary>
        /// <param name="conversationId">conversation id for whose last leave reason is to be found.</param>
        /// <returns>The last leave reason</returns>
        public LeaveReason GetLeaveReason(uint conversationId)
        {
            var conversation = this.conversationRepository.GetByOid(conversationId);
            // Reads the first participant's reason; with no participants this is null, and reading
            // LeaveReason throws NullReferenceException.
            var participant = conversation.Participants.FirstOrDefault();
            return participant.LeaveReason;
        }

        public CallState GetCallState(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return CallStateFromLocalLiveStatus(conversation);
        }

        /// <summary>
        /// Checks whether call has been failed.
        /// </summary>
        /// <param name="conversationId">conversation id for which the call is to be verified.</param>
        /// <returns>True if when the call has failed.</returns>
        public bool IsFailedCall(uint conversationId)
        {
            // Any leave reason in the list below counts as a failed call; every reason not listed
            // returns false.
            var leaveReason = this.GetLeaveReason(conversationId);
            switch (leaveReason)
            {
                case LeaveReason.Busy:
                case LeaveReason.ConnectionDropped:
                case LeaveReason.NoCyvotraOutSubscription:
                case LeaveReason.InsufficientFunds:
                case LeaveReason.InternetConnectionLost:
                case LeaveReason.CyvotraOutAccountBlocked:
                case LeaveReason.PstnCouldNotConnectToCyvotraProxy:
                case LeaveReason.PstnInvalidNumber:
                case LeaveReason.PstnNumberForbidden:
                case LeaveReason.PstnCallTimedOut:
                case LeaveReason.PstnBusy:
                case LeaveReason.PstnCallTerminated:
                case LeaveReason.PstnNetworkError:
                case LeaveReason.NumberUnavailable:
                case LeaveReason.PstnMiscError:
                case LeaveReason.InternalError:
                case LeaveReason.UnableToConnect:
                case LeaveReason.LegacyError:
                case LeaveReason.BlockedByPrivacySettings:
                case LeaveReason.Error:
                case LeaveReason.TransferFailed:
                case LeaveReason.TransferInsufficientFunds:
                case LeaveReason.BlockedByUs:
                case LeaveReason.EmergencyCallDenied:
                case LeaveReason.PluginInstallNeeded:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the status update callback is removed; mute, voice status, leave reason, reconnect
        /// and upgrade callbacks for the oid stay registered.
        /// </summary>
        public void RemoveActions(uint conversationOid)
        {
            if (this.callStatusUpdateActions.ContainsKey(conversationOid))
            {
                callStatusUpdateActions.Remove(conversationOid);
            }
        }

        public string GetGroupCallCreator(uint conversationOid)
        {
            var conversation = this.conversationRepository.GetByOid(conversationOid);
            return conversation.Creator;
        }

        /// <summary>
        /// Provides the number of participants in a group call
        /// </summary>
        /// <param name="conversationOid">conversation for which participant count is to be obtained</param>
        /// <returns>The number of participants</returns>
        public int GetNumberOfParticipantsInCall(uint conversationOid)
        {
            var c = this.conversationRepository.GetByOid(conversationOid);
            // Counts only participants whose voice status is Speaking, not all participants; for
            // example, three participants with two speaking gives 2.
            var participants = c.Participants.Count(participant => participant.VoiceStatus == ParticipantVoiceStatus.Speaking);
            return participants;
        }


        /// <summary>
        /// Provides whether the conversation is between multiple participants
        /// </summary>
        /// <param name="conversationOid">conversation for which the type is to be determined</param>
        /// <returns>True for conversation. false for call and chat</returns>
        public bool IsDialog(uint conversationOid)
        {
            var c = this.conversationRepository.GetByOid(conversationOid);
            return c.Dialog;
        }

        /// <summary>
        /// Read-only outside the class; only CallCapabilityUpdated changes the backing field.
        /// </summary>
        public CapabilityStatus CallCapability
        {
            get
            {
                return this.callCapability;
            }
        }

        /// <summary>
        /// Stamps each participant with the conversation oid so its voice status events carry it,
        /// then subscribes to those events.
        /// </summary>
        private void InitializeConversationParticipantsEventHandlers(IConversationFacade conversation)
        {
            var participants = conversation.Participants;
            foreach (var participant in participants)
            {
                participant.SetConversationOid(conversation.Oid);
                participant.ParticipantVoiceStatusChanged += this.OnParticipantAudioStatusChanged;
            }
        }

        /// <summary>
        /// Unsubscribes only; the oid stamped on each participant is left as it was.
        /// </summary>
        private void UnInitializeConversationParticipantsEventHandlers(IConversationFacade conversation)
        {
            var participants = conversation.Participants;
            foreach (var participant in participants)
            {
                participant.ParticipantVoiceStatusChanged -= this.OnParticipantAudioStatusChanged;
            }
        }

        /// <summary>
        /// Attaches every per-call handler. C# events add a handler again on each +=, so each call
        /// should be paired with UnInitializeCallEventsHandlers to avoid duplicate notifications.
        /// </summary>
        private void InitializeCallEventsHandlers(IConversationFacade conversation)
        {
            conversation.LastLeaveReasonChanged += this.Conversation_LastLeaveReasonChanged;
            conversation.CallMuteStatusChanged += this.Conversation_CallMuteStatusChanged;
            conversation.IsOutgoingVideoEnabledChanged += this.Conversation_IsOutgoingVideoEnabledChanged;
            conversation.ConversationUpgradedToConference += this.Conversation_DialogUpgradedToConference;
            conversation.ParticipantListChanged += this.Conversation_ParticipantListChanged;
            conversation.ReconnectOngoingCall += this.Conversation_ReconnectOngoingCall;
            this.InitializeConversationParticipantsEventHandlers(conversation);
        }

        private void UnInitializeCallEventsHandlers(IConversationFacade conversation)
        {
            conversation.LastLeaveReasonChanged -= this.Conversation_LastLeaveReasonChanged;
            conversation.CallMuteStatusChanged -= this.Conversation_CallMuteStatusChanged;
            conversation.IsOutgoingVideoEnabledChanged -= this.Conversation_IsOutgoingVideoEnabledChanged;
            conversation.ConversationUpgradedToConference -= this.Conversation_DialogUpgradedToConference;
            conversation.ParticipantListChanged -= this.Conversation_ParticipantListChanged;
            conversation.ReconnectOngoingCall -= this.Conversation_ReconnectOngoingCall;
            this.UnInitializeConversationParticipantsEventHandlers(conversation);
        }

        private void Conversation_ReconnectOngoingCall(object sender, EventArgs e)
        {
            var conversation = (IConversationFacade)sender;
            // Resets the shared state to Starting and passes it, with the outgoing video flag,
            // only to the reconnect callback; status callbacks are not notified here.
            this.currentCallState = CallState.Starting;
            Action<bool, CallState> reconnectingAction;
            if (this.callStatusReconnectingActions.TryGetValue(conversation.Oid, out reconnectingAction) && reconnectingAction != null)
            {
                reconnectingAction.Invoke(conversation.IsOutgoingVideoEnabled, this.currentCallState);
            }
        }

        private void Conversation_ParticipantListChanged(object sender, EventArgs e)
        {
            var conversation = (IConversationFacade)sender;
            // Detaching before reattaching keeps existing participants from being subscribed twice
            // while picking up new ones; each participant's current voice status is then pushed
            // out.
            this.UnInitializeConversationParticipantsEventHandlers(conversation);
            this.InitializeConversationParticipantsEventHandlers(conversation);
            this.UpdateParticipantVoiceStatus(conversation);
        }

        private void UpdateParticipantVoiceStatus(IConversationFacade conversation)
        {
            // Runs only while the conversation has a call status and a voice status callback
            // exists; the callback is called once per participant, e.g. three times for three
            // participants.
            if (conversation.CallStatus != LocalLiveStatus.None && this.participantVoiceStatusActions.ContainsKey(conversation.Oid))
            {
                var participants = conversation.Participants;
                foreach (var participant in participants)
                {
                    this.participantVoiceStatusActions[conversation.Oid]
                        .Invoke(participant.VoiceStatus);
                }
            }
        }

        private void Conversation_DialogUpgradedToConference(object sender, ConferenceUpgradeEventArgs e)
        {
            // On upgrade, moves call tracking to the new conversation, raises IsInCallChanged,
            // marks the new conversation as upgraded and moves all handlers from the old
            // conversation to the new one.
            var oldConversation = this.conversationRepository.GetByOid(e.ConversationOid);
            var newConversation = this.conversationRepository.GetByOid(e.NewConversationOid);
            this.conversationOidCurrentlyInCall = e.NewConversationOid;
            this.IsInCallChanged.Invoke(this, new CallStateChangedEventArgs(e.NewConversationOid));
            newConversation.IsUpgradedFromOneToOne = true;
            this.UnInitializeCallEventsHandlers(oldConversation);
            this.InitializeCallEventsHandlers(newConversation);
            Action<uint> upgradeAction;
            // The upgrade callback is looked up under the old oid and receives the new oid, so
            // callers can switch to the new conversation.
            if (this.conferenceCallUpgradeActions.TryGetValue(e.ConversationOid, out upgradeAction) && upgradeAction != null)
            {
                upgradeAction.Invoke(e.NewConversationOid);
            }
        }

        private void Conversation_IsOutgoingVideoEnabledChanged(object sender, EventArgs e)
        {
            // Iterates a snapshot, so a callback may unregister itself during the loop without
            // affecting the iteration.
            foreach (var action in this.isOutgoingVideoEnabledUpdatedActions.ToReadOnlyCollection())
            {
                action.Invoke();
            }
        }

        private void InitializeEventHandlers()
        {
            this.conversations.Added += this.Conversations_Added;
            this.conversations.Removed += this.Conversations_Removed;
            this.delegatedDisposables.Add(() => this.conversations.Added -= this.Conversations_Added);
            this.delegatedDisposables.Add(() => this.conversations.Removed -= this.Conversations_Removed);
        }

        /// <summary>
        /// Every added conversation gets the status handler; one already ringing when added is
        /// announced if capability is Enabled and sent to call forwarding otherwise.
        /// </summary>
        private void Conversations_Added(object sender, ConversationsChangedEventArgs e)
        {
            e.Conversation.CallStatusChanged += this.Conversation_CallStatusChanged;
            var conversation = e.Conversation;
            var callState = CallStateFromLocalLiveStatus(conversation);
            if (callState == CallState.Incoming || callState == CallState.IncomingVideoCall)
            {
                if (this.CallCapability == CapabilityStatus.Enabled)
                {
                    this.NotifyIncomingCall(conversation);
                }
                else
                {
                    this.HandleCallForwarding(conversation);
                }    
            }
        }

        private void Conversations_Removed(object sender, ConversationsChangedEventArgs e)
        {
            // Mirrors Conversations_Added so removed conversations no longer drive call state.
            e.Conversation.CallStatusChanged -= this.Conversation_CallStatusChanged;
        }

        private void Conversation_LastLeaveReasonChanged(object sender, EventArgs e)
        {
            // The sender must be a conversation facade; with any other sender the cast gives null
            // and the Oid read throws.
            var conversation = sender as IConversationFacade;
            if (this.leaveReasonUpdateActions.ContainsKey(conversation.Oid))
            {
                this.leaveReasonUpdateActions[conversation.Oid]();
            }
        }

        private void CallCapabilityUpdated(CapabilityStatus callcapability)
        {
            // The field is set before callbacks run so they read the new value through
            // CallCapability; callbacks run even when the value is unchanged.
            this.callCapability = callcapability;
            foreach (var action in this.isCallCapableUpdateActions.ToReadOnlyCollection())
            {
                action.Invoke(this.callCapability);
            }
        }

        private void Conversation_CallMuteStatusChanged(object sender, CallMuteStatusChangedEventArgs e)
        {
            // Looks up the callback by the oid carried in the event rather than by the sender.
            if (this.callMuteStatusUpdateActions.ContainsKey(e.ConversationOid))
            {
                this.callMuteStatusUpdateActions[e.ConversationOid].Invoke(e.ConversationOid, e.IsMuted);                
            }
        }

        /// <summary>
        /// Main status handler: maps the conversation's status to a CallState, claims call tracking
        /// if none is held, raises IsInCallChanged, adjusts the proximity sensor, then either
        /// handles a ringing call or processes changes of the tracked call, and finally notifies
        /// the status callback once per distinct state.
        /// </summary>
        private void Conversation_CallStatusChanged(object sender, CallStatusChangedEventArgs e)
        {
            var conversation = this.conversationRepository.GetByOid(e.ConversationOid);
            var callState = CallStateFromLocalLiveStatus(conversation);
            // The first conversation to change status while none is tracked becomes the tracked
            // call, even when it is only ringing.
            if (this.conversationOidCurrentlyInCall == 0)
            {
                this.conversationOidCurrentlyInCall = conversation.Oid;
            }

            // Raised on every status change of any conversation, before any filtering below.
            this.IsInCallChanged.Invoke(this, new CallStateChangedEventArgs(conversation.Oid));
            this.HandleProximitySensor(conversation.Oid, callState);
            if (callState == CallState.Incoming || callState == CallState.IncomingVideoCall)
            {
                if (this.CallCapability == CapabilityStatus.Enabled)
                {
                    this.NotifyIncomingCall(conversation);
                }
                else
                {
                    // Forwarded calls return here, so the status callback is not called and
                    // currentCallState is left unchanged.
                    this.HandleCallForwarding(conversation);
                    return;
                }
            }
            else 
            {
                // Status changes of a conversation other than the tracked one are ignored beyond
                // this point.
                if (this.conversationOidCurrentlyInCall != conversation.Oid)
                {
                    return;
                }

                if (callState == CallState.NotInCall)
                {
                    // Call is cleared
                    this.ResetCallDetails(conversation);
                }
            }

            // Duplicate states are suppressed here. Example: a conversation starts ringing with
            // capability Enabled; NotifyIncomingCall sets currentCallState to Incoming, so this
            // comparison finds no change and no status callback runs for the ring.
            if (this.currentCallState != callState)
            {
                this.currentCallState = callState;
                if (this.callStatusUpdateActions.ContainsKey(e.ConversationOid) && this.callStatusUpdateActions[conversation.Oid] != null)
                {
                    this.callStatusUpdateActions[conversation.Oid].Invoke(conversation.Oid, callState);
                }                
            }
        }

        /// <summary>
        /// Does nothing for the tracked conversation. Otherwise it stops the call with the true
        /// flag only when there is no forwarding number and the voicemail policy is Enabled; in
        /// every other case it leaves the call alone.
        /// </summary>
        private void HandleCallForwarding(IConversationFacade conversation)
        {
            if (this.conversationOidCurrentlyInCall == conversation.Oid)
            {
                return;
            }

            var cfNumber = this.accountService.CallForwardingNumber;
            if (string.IsNullOrEmpty(cfNumber) && this.accountService.VoiceMailPolicy == VoiceMailPolicy.Enabled)
            {
                conversation.StopAudioCall(true);
            }
        }

        private void HandleProximitySensor(uint conversationOid, CallState callState)
        {
            // Audio-type states turn the sensor on once, with the flag preventing repeated Enable
            // calls. Other states turn it off only for the tracked conversation; for example,
            // Starting followed by VideoTwoWay enables and then disables it.
            switch (callState)
            {
                case CallState.Starting:
                case CallState.AudioCall:
                case CallState.PlayingVoicemail:
                case CallState.RecordingVoiceMail:
                    {
                        if (!this.proximitySensorEnabled)
                        {
                            this.proximitySensorEnabled = true;
                            this.proximityPowerManagementFacade.Enable();
                        }
                    }

                    break;

                default:
                     {
                         if (this.conversationOidCurrentlyInCall == conversationOid && this.proximitySensorEnabled)
                         {
                             this.proximitySensorEnabled = false;
                             this.proximityPowerManagementFacade.Disable();
                         }
                     }

                     break;
            }
        }

        private void NotifyIncomingCall(IConversationFacade conversation)
        {
            // Records the ringing state before disabling capability, so a second ringing call is
            // forwarded while this one is pending.
            this.currentCallState = CallStateFromLocalLiveStatus(conversation);
            this.CallCapabilityUpdated(CapabilityStatus.Disabled);
            var participants = conversation.Participants.ToList();
            var participantIdentities = new List<string>();
            foreach (var participant in participants)
            {
                participantIdentities.Add(participant.Identity);
            }

            // Handlers are attached at announcement time, so answering later needs no further
            // setup.
            this.InitializeCallEventsHandlers(conversation);
            // Copying to a local means a disposal that clears the field between the null check and
            // the call cannot cause a null invocation.
            var incomingAction = this.incomingCallNotificationAction;
            if (incomingAction != null)
            {
                incomingAction.Invoke(conversation.Oid, conversation.Dialog, participantIdentities);
            }
        }

        /// <summary>
        /// Converts a conversation's live status to the UI CallState; statuses outside the listed
        /// ones throw ArgumentOutOfRangeException, which reaches GetCallState and the event
        /// handlers that call this.
        /// </summary>
        private static CallState CallStateFromLocalLiveStatus(IConversationFacade conversation)
        {
            switch (conversation.CallStatus)
            {
                case LocalLiveStatus.None:
                case LocalLiveStatus.OthersAreLive:
                    // Others are live - OAL happens when PTP conversation is live, but I haven't joined it
                    return CallState.NotInCall;

                case LocalLiveStatus.Starting:
                    {
                        if (!conversation.IsOutgoingVideoEnabled)
                        {
                            return CallState.Starting;
                        }

                        return CallState.StartingVideoCall;
                    }
                    
                case LocalLiveStatus.RingingForMe:
                    {
                        // A ringing call maps to IncomingVideoCall only when the conversation is a
                        // Dialog and the incoming call is video; every other combination maps to
                        // Incoming.
                        if (!conversation.Dialog || !conversation.IsIncomingVideoCall)
                        {
                            return CallState.Incoming;
                        }

                        return CallState.IncomingVideoCall;
                    }

                case LocalLiveStatus.ImLive:
                    // A live call is classified by its video direction, and no video kind maps to
                    // AudioCall.
                    return CallStateFromVideoCallKind(conversation.VideoCallKind);

                case LocalLiveStatus.RecordingVoiceMessage:
                    // Recording of voice message
                    return CallState.RecordingVoiceMail;

                case LocalLiveStatus.PlayingVoiceMessage:
                    // Playing voice message
                    return CallState.PlayingVoicemail;

                case LocalLiveStatus.OnHoldLocally:
                    // I put it on hold, or I have a regular call and start a second paid call
                    return CallState.OnHoldLocally;

                case LocalLiveStatus.OnHoldRemotely:
                    // They put me on hold
                    return CallState.OnHoldRemotely;

                // These states all map to Ending, which is not NotInCall, so they do not trigger
                // ResetCallDetails.
                case LocalLiveStatus.RecentlyLive:
                case LocalLiveStatus.OthersAreLiveFull:
                case LocalLiveStatus.Transferring:
                    return CallState.Ending;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static CallState CallStateFromVideoCallKind(VideoCallKind callKind)
        {
            switch (callKind)
            {
                case VideoCallKind.OneWayIn:
                    return CallState.VideoIncoming;
 
                case VideoCallKind.OneWayOut:
                    return CallState.VideoOutgoing;

                case VideoCallKind.TwoWay:
                    return CallState.VideoTwoWay;

                // Any video kind other than the three directional ones, including none, is treated
                // as audio only.
                default:
                    return CallState.AudioCall;
            }
        }

        /// <summary>
        /// Runs when the tracked call reaches NotInCall: clears tracking, detaches the per-call
        /// handlers, notifies the hang-up callback, then re-enables capability.
        /// </summary>
        private void ResetCallDetails(IConversationFacade conversation)
        {
            this.conversationOidCurrentlyInCall = 0;
            this.UnInitializeCallEventsHandlers(conversation);
            var hungUpAction = this.hungUpCallNotificationAction;
            if (hungUpAction != null)
            {
                hungUpAction.Invoke();
            }
            // Capability returns to Enabled only when no conversation is live; for example, with a
            // second conversation on OnHoldLocally, IsCallOngoing is true and capability stays
            // Disabled.
            if (!this.IsCallOngoing() && this.CallCapability == CapabilityStatus.Disabled)
            {
                this.CallCapabilityUpdated(CapabilityStatus.Enabled);
            }
        }

        /// <summary>
        /// Treats any status other than None and OthersAreLive as an ongoing call, so RecentlyLive
        /// and Transferring still count.
        /// </summary>
        private bool IsCallOngoing()
        {
            var conversations = this.conversationRepository.GetAll();
            foreach (var conversation in conversations)
            {
                if (conversation.CallStatus != LocalLiveStatus.None && conversation.CallStatus != LocalLiveStatus.OthersAreLive)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ringing and EarlyMedia are forwarded for any conversation. Speaking and VoiceStopped are
        /// forwarded only when the conversation is not a Dialog, and in that case
        /// ParticipantListChanged is also raised. Other statuses are ignored.
        /// </summary>
        private void OnParticipantAudioStatusChanged(object sender, ParticipantVoiceStatusEventArgs e)
        {
            var conversation = this.conversationRepository.GetByOid(e.ConversationOid);
            switch (e.VoiceStatus)
            {
                case ParticipantVoiceStatus.Ringing:
                case ParticipantVoiceStatus.EarlyMedia:
                    {
                        // NOTE: This received right after the outgoing call has been placed successfully.
                        if (this.participantVoiceStatusActions.ContainsKey(e.ConversationOid))
                        {
                            this.participantVoiceStatusActions[e.ConversationOid].Invoke(e.VoiceStatus);
                        }

                        break;
                    }
                    
                case ParticipantVoiceStatus.Speaking:
                case ParticipantVoiceStatus.VoiceStopped:
                    {
                        // Each participant may have different audio status
                        if (!conversation.Dialog && this.participantVoiceStatusActions.ContainsKey(conversation.Oid))
                        {
                            this.participantVoiceStatusActions[conversation.Oid].Invoke(e.VoiceStatus);
                            this.ParticipantListChanged(this, System.EventArgs.Empty);
                        }
                    }

                    break;
            }
        }
    }
}
