namespace Cyvotra.Services.Facades
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using ComSkyLib;
    using Common;
    using Enums;
    using Extensions;
    using Implementation;
    using Interfaces;

    /// <summary>
    /// Wraps one SkyLib Conversation and owns its participant facades, the message cache and the
    /// SkyLib event subscriptions. Dispose blocks until a caller that used MarkWaiting has called
    /// UnmarkWaiting.
    /// </summary>
    public sealed class ConversationFacade : IConversationFacade, IWaitableDisposable, ISynchronizedDisposable, IDisposable, IWaitableDisposableEnabler
    {
        #region Fields

        private readonly object participantLockObject = new object();

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard(typeof(ConversationFacade).Name);
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        private readonly ISkyLibService skyLibService;
        private readonly SkyLib skylib;
        private readonly Conversation conversation;
        /// <summary>
        /// Holds only the other consumers, keyed by participant oid. The local participant is kept
        /// separately in selfParticipant.
        /// </summary>
        private readonly Dictionary<uint, IParticipantFacade> otherParticipants;
        /// <summary>
        /// Records which participants' video has VideoStatusChangedEvent hooked. It is emptied when
        /// the participants' video handlers are unhooked.
        /// </summary>
        private readonly Dictionary<IParticipantFacade, IVideoFacade> subscribedParticipantsVideo = new Dictionary<IParticipantFacade, IVideoFacade>();
        /// <summary>
        /// Starts signaled, meaning no caller is marked. MarkWaiting resets it and UnmarkWaiting
        /// sets it again.
        /// </summary>
        private readonly ManualResetEvent disposeEvent = new ManualResetEvent(true);
        /// <summary>
        /// Keyed by message oid. Null facades are never stored, so a later lookup of the same oid
        /// asks SkyLib again.
        /// </summary>
        private readonly Dictionary<uint, IMessageFacade> messagesCache = new Dictionary<uint, IMessageFacade>();
        private bool isOutgoingVideoEnabled;
        private IParticipantFacade selfParticipant;
        /// <summary>
        /// Holds the status seen at the previous CONVERSATION_LOCAL_LIVESTATUS change, used to spot
        /// an ImLive to Starting step.
        /// </summary>
        private LocalLiveStatus lastLocalLiveStatus;

        #endregion

        #region Ctors

        public ConversationFacade(ISkyLibService skyLibService, Conversation conversation)
        {
            // the reason we take SkyLibService may be that object may become ready with time
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");
            VerifyArgument.IsNotNull(conversation, "conversation");

            this.skyLibService = skyLibService;
            // As in the contacts facade, only the concrete SkyLibService is accepted here.
            skylib = ((SkyLibService)skyLibService).SkyLib;
            this.conversation = conversation;
            otherParticipants = new Dictionary<uint, IParticipantFacade>();
            // Participants must be loaded before InitializeEventHandlers, because it counts them
            // to decide whether to forward LastLeaveReasonChanged. The events get their no-op
            // delegates before any SkyLib handler can raise them.
            InitializeAllParticipants();
            InitializeEvents();
            InitializeEventHandlers();
            // This waits until UnmarkWaiting signals the event, so no marked caller is still
            // running when disposal finishes, and only then disposes the event.
            delegatedDisposables.Add(() =>
                                         {
                                             // provides guarantee that when DestroyAndWait is completed all methods are also completed
                                             disposeEvent.WaitOne(); // wait for the WaitHandle to become signaled
                                             disposeEvent.Dispose(); // release resources held by this WaitHandle
                                         });
        }

        #endregion

        #region Properties

        public uint ActiveVoiceMessageOid
        {
            get { return conversation.ActiveVmId; }
        }

        public uint Oid
        {
            get
            {
                return conversation.GetObjectID();
            }
        }

        public string DisplayName
        {
            get
            {
                return conversation.Displayname.AsCheckedProperty();
            }
        }

        /// <summary>
        /// This property must not be accessed if Retired == true. 
        /// If necessary cache the value before retiring from conversation.
        ///
        /// Note that dialog in our case is a 2 person signaling connection. 
        /// </summary>
        public bool Dialog
        {
            get
            {
                return conversation.Type == Conversation.TYPE.DIALOG;
            }
        }

        public uint UnconsumedNormalMessageCount
        {
            get
            {
                return conversation.UnconsumedNormalMessages;
            }
        }

        public bool LiveConversation
        {
            get
            {
                return conversation.LocalLiveStatus == Conversation.LOCAL_LIVESTATUS.RINGING_FOR_ME;
            }
        }

        public bool IsUpgradedFromOneToOne { get; set; }

        public string CallerID
        {
            get
            {
                return conversation.Creator.AsCheckedProperty();
            }
        }

        public LocalLiveStatus CallStatus
        {
            get
            {
                // NOTE: Conversation.LiveStatus has incorrect description, has nothing to do with CallStatus
                return (LocalLiveStatus)conversation.LocalLiveStatus;
            }
        }

        /// <summary>
        /// We need list of SelfParticipant and OthersParticipant to use. Enum through Participants skip it.
        /// </summary>
        public IEnumerable<IParticipantFacade> Participants
        {
            get
            {
                return otherParticipants.Values.AsEnumerable();
            }
        }

        public IParticipantFacade SelfParticipant
        {
            get
            {
                return selfParticipant;
            }
        }

        /// <summary>
        /// List of messages that are sorted according to its time of arrival in ascending order.
        /// </summary>
        public IEnumerable<IMessageFacade> RecentMessages
        {
            get
            {
                // Evaluated lazily, so each enumeration queries the conversation again and
                // resolves every oid through the cache.
                return GetRecentMessagesOids().Select(GetMessageByOid);
            }
        }

        public DateTime LastActivityTimestamp
        {
            get
            {
                return DateTimeHelper.UnixTimestampToDateTime(conversation.LastActivityTimestamp);
            }
        }

        public DateTime CreationTimestamp
        {
            get
            {
                return DateTimeHelper.UnixTimestampToDateTime(conversation.CreationTimestamp);
            }
        }

        public DateTime ConsumedHorizon
        {
            set
            {
                conversation.SetConsumedHorizon(DateTimeHelper.DateTimeToUnixTimestamp(value));
            }
            get
            {
                return DateTimeHelper.UnixTimestampToDateTime(conversation.ConsumptionHorizon);
            }
        }

        public bool IsRetired 
        {
            get
            {
                return conversation.MyStatus == Conversation.MY_STATUS.RETIRED_FORCEFULLY 
                    || conversation.MyStatus == Conversation.MY_STATUS.RETIRED_VOLUNTARILY;
            }
        }

        public string Creator
        {
            get
            {
                return conversation.LiveHost;
            }
        }

        #endregion

        #region Events

        public event EventHandler<MessageEventArgs> MessageChanged;
        public event EventHandler<ConversationDisplayNameChangeArgs> DisplayNameChanged;
        public event EventHandler ConsumptionHorizonChanged;
        public event EventHandler UnconsumedMessageCountChanged;
        public event EventHandler LastLeaveReasonChanged;
        public event EventHandler<LastActivityTimestampChangedEventArgs> LastActivityTimestampChanged;
        public event EventHandler Retired;
        public event EventHandler<CallStatusChangedEventArgs> CallStatusChanged;
        public event EventHandler<CallMuteStatusChangedEventArgs> CallMuteStatusChanged;
        public event EventHandler IsOutgoingVideoEnabledChanged;
        public event EventHandler<ConferenceUpgradeEventArgs> ConversationUpgradedToConference;
        public event EventHandler ParticipantListChanged;
        public event EventHandler ReconnectOngoingCall;

        #endregion

        #region Methods

        public List<uint> GetMessageOidsSince(DateTime timestamp)
        {
            return GetMessageOidsSince(DateTimeHelper.DateTimeToUnixTimestamp(timestamp));
        }

        public void AddConsumers(string[] newParticipantIds)
        {
            DebugHelper.TraceEnter();

            // NOTE: from Cyvotra doc: Adds consumers to the conversation. Use Conversation::TYPE::CONFERENCE in TYPE parameter.
            if (conversation.Type != Conversation.TYPE.CONFERENCE)
            {
                throw new InvalidOperationException("New participant can only be added to conversations of type conference.");
            }

            // NOTE this could 1) start a chat merge or 2) add a member to a conference 
            conversation.AddConsumers(newParticipantIds);
            DebugHelper.TraceExit();
        }

        public uint PostTextMessage(string text)
        {
            return conversation.PostText(text, true);
        }

        public bool SendDtmfTone(DtmfTone dtmfTone)
        {
            return conversation.SendDTMF((Participant.DTMF)dtmfTone);
        }

        public void StartAudioCall(string number)
        {
            SetLiveIdentity(number);
            StartCall(CallMediaKind.Audio);
        }

        public void StartAudioCall()
        {
            SetLiveIdentity(string.Empty);
            StartCall(CallMediaKind.Audio);
        }

        public void StartVideoCall()
        {
            SetLiveIdentity(string.Empty);
            StartCall(CallMediaKind.Video);
        }

        public bool StopAudioCall()
        {
            return StopAudioCall(false);
        }

        public bool StopAudioCall(bool postVoiceAutoResponse)
        {
            return conversation.LeaveLiveSession(postVoiceAutoResponse);
        }

        public void ToggleOutgoingVideo()
        {
            IParticipantFacade ownParticipant = selfParticipant;
            var handleVideoStatus = false;
            if (ownParticipant != null)
            {
                // Video starts only when outgoing video is off and our own video is Available. It
                // stops only when video is on and Connecting or Streaming. In any other state, or
                // with no self participant, the flag and event are left unchanged.
                if (!isOutgoingVideoEnabled 
                    && ownParticipant.VideoStatus == ParticipantVideoStatus.Available)
                {
                    ownParticipant.Video.Start();
                    handleVideoStatus = true;
                }
                else if (isOutgoingVideoEnabled)
                {
                    if (ownParticipant.VideoStatus == ParticipantVideoStatus.Connecting 
                        || ownParticipant.VideoStatus == ParticipantVideoStatus.Streaming)
                    {
                        ownParticipant.Video.Stop();
                        handleVideoStatus = true;
                    }
                }
            }
            
            if (handleVideoStatus)
            {
                isOutgoingVideoEnabled = !isOutgoingVideoEnabled;
                IsOutgoingVideoEnabledChanged(this, EventArgs.Empty);
            }
        }

        public void JoinIncomingAudioCall()
        {
            JoinIncomingCall(CallMediaKind.Audio);
        }
        
        public void JoinIncomingVideoCall()
        {
            JoinIncomingCall(CallMediaKind.Video);
        }
        
        public override int GetHashCode()
        {
            // The object id is cast to int, so ids above int.MaxValue give negative hash codes in
            // an unchecked context.
            return (int)conversation.GetObjectID();
        }

        // NOTE: This must return NULL if conversation has no messages
        public IMessageFacade GetMostRecentMessage()
        {
            // Only messages since the last activity time are fetched. The last oid is taken from a
            // list in which voice messages follow normal ones.
            List<uint> messagesOids = GetMessageOidsSince(conversation.LastActivityTimestamp);
            if (messagesOids.Count <= 0)
            {
                return null;
            }
            return GetMessageByOid(messagesOids[messagesOids.Count - 1]);
        }

        public void StopOwnVideo()
        {
            if (selfParticipant != null)
            {
                if (selfParticipant.VideoStatus == ParticipantVideoStatus.Connecting 
                    || selfParticipant.VideoStatus == ParticipantVideoStatus.Streaming 
                    || selfParticipant.VideoStatus == ParticipantVideoStatus.Available)
                {
                    selfParticipant.Video.Stop();
                }
                // With a self participant present, the flag is cleared and the event raised even
                // when the video was in no stoppable state.
                isOutgoingVideoEnabled = false;
                IsOutgoingVideoEnabledChanged(this, EventArgs.Empty);
            }
        }

        public IMessageFacade GetMessageByOid(uint oid)
        {
            DebugHelper.TraceEnter();
            IMessageFacade outputValue;
            // The check, the fetch and the insert run under one lock, so two threads cannot both
            // add the same oid, which Dictionary.Add would reject.
            lock (SyncRoot)
            {
                if (messagesCache.ContainsKey(oid))
                {
                    return messagesCache[oid];
                }

                var comMessage = new Message();
                if (skylib.GetConversationMessage(oid, ref comMessage))
                {
                    outputValue = new MessageFacade(comMessage, this);
                }
                else if (!skyLibService.IsValidState)
                {
                    outputValue = new NullMessageFacade();
                }
                else
                {
                    try
                    {
                        // Once disposed, this throws into the catch below, so a late message gets
                        // a null facade without being logged. Otherwise the miss is logged and a
                        // null facade is still returned rather than an exception.
                        disposeGuard.ThrowIfDisposed();

                        ExceptionLogger.Instance.LogExceptionThatMustNotCrash(
                            new InvalidOperationException(
                                "Conversation oid: " + Oid
                                + " display name:" + DisplayName
                                + " cannot get a message with id=" + oid + "."));
                        outputValue = new NullMessageFacade();
                    }
                    catch (ObjectDisposedException)
                    {
                        /// <remarks>The case when cyvotra messages arrive very soon (milliseconds) after leaving the call.
                        /// The view model get disposed but the disposebleview model/conversation are registered as listeners 
                        /// for a brief period before cyvotra service stoppes notifying us. During this short period we will not 
                        /// be able to retrieve messages that has been notified to us hence ObjectDisposedException is thrown. 
                        /// Ignoring it here and returning NullMessageFacade (which is already done previously when the user is not connected)</remarks>
                        outputValue = new NullMessageFacade();
                    }
                }

                // Null facades are left out of the cache so the oid can be retried later.
                if (!(outputValue is NullMessageFacade))
                {
                    messagesCache.Add(oid, outputValue);
                }
            }
            DebugHelper.TraceExit();
            return outputValue;
        }

        public bool IsMuted
        {
            get
            {
                return conversation.LiveIsMuted;
            }
            set
            {
                if (value)
                {
                    conversation.MuteMyMicrophone();
                }
                else
                {
                    conversation.UnmuteMyMicrophone();
                }
            }
        }

        public void SetTopic(string topic)
        {
            conversation.SetTopic(topic);
        }

        public uint SpawnConference(string[] identitiesToAdd)
        {
            return conversation.SpawnConference(identitiesToAdd);
        }

        /// <summary>
        /// Leave the conversation
        /// </summary>
        public void RetireFrom()
        {
            DebugHelper.TraceEnter();
            conversation.RetireFrom();
            DebugHelper.TraceExit();
        }

        public VideoCallKind VideoCallKind
        {
            get
            {
                VideoCallKind callKind = VideoCallKind.None;
                if (isOutgoingVideoEnabled)
                {
                    callKind = VideoCallKind.OneWayOut;
                }
                // Incoming video counts only in a dialog whose other participant's video is
                // Running. A conference gives just None or OneWayOut.
                if (Dialog && OtherStreamsVideo)
                {
                    callKind = isOutgoingVideoEnabled ? VideoCallKind.TwoWay : VideoCallKind.OneWayIn;
                }
                return callKind;
            }
        }

        public bool IsIncomingVideoCall
        {
            get
            {
                // Needs at least one other participant, since GetOtherDialogParticipant returns
                // null when there are none.
                var participantFacade = GetOtherDialogParticipant();
                IVideoFacade videoFacade = participantFacade.Video;
                return videoFacade != null
                    && videoFacade.VideoStatus == VideoStatus.HintIsVideocallReceived;
            }
        }
        
        public bool IsOutgoingVideoEnabled
        {
            get { return isOutgoingVideoEnabled; }
        }

        public object SyncRoot
        {
            get
            {
                 return messagesCache.SyncRoot();
            }
        }

        public bool IsDisposed { get; private set; }

        [SuppressMessage("Microsoft.Usage", 
            "CA2213:DisposableFieldsShouldBeDisposed", 
            MessageId = "disposeEvent", 
            Justification = "delegatedDisposables takes care of it")]
        public void Dispose()
        {
            DebugHelper.TraceEnter();
            // The guard decides whether the body runs. IsDisposed is set first so
            // GetMessageOidsSince stops querying the conversation.
            if (disposeGuard.CanDispose) 
            {
                IsDisposed = true;
                // This runs before participant and message disposal. SkyLib events are unhooked
                // and marked callers have finished before those objects are disposed.
                delegatedDisposables.Dispose();
                DisposeAllParticipants();
                DisposeAllMessages();
            }
            DebugHelper.TraceExit();
        }

        public IWaitableDisposableEnabler MarkWaiting()
        {
            // Precondition: nothing is marked yet, so marks cannot nest. Returns this so the
            // caller can later call UnmarkWaiting.
            VerifyInvariant.IsTrue(disposeEvent.WaitOne(0));
            disposeEvent.Reset();
            return this;
        }

        public void UnmarkWaiting()
        {
            // Must follow a matching MarkWaiting.
            VerifyInvariant.IsFalse(disposeEvent.WaitOne(0));
            disposeEvent.Set();
        }

        public bool PostVoiceMessage(uint oid)
        {
            return conversation.PostVoiceMessage(oid, null);
        }

        #endregion

        #region Private Methods

        private void DisposeAllMessages()
        {
             messagesCache.Values.ForEach(message =>
                                              {
                                                  var disposableMessage = message as IDisposable;
                                                  if (disposableMessage != null)
                                                  {
                                                      disposableMessage.Dispose();
                                                  }
                                              });
            
            messagesCache.Clear();
        }

        private void SetLiveIdentity(string identity)
        {
            // No-op when there is no other participant. StartAudioCall() and StartVideoCall() pass
            // an empty string.
            IParticipantFacade participant = GetOtherDialogParticipant();
            if (participant != null)
            {
                participant.SetLiveIdentityToUse(identity);
            }
        }

        private void StartCall(CallMediaKind mediaKind)
        {
            DebugHelper.TraceEnter();
            // The flag and its event change before ringing starts, and they stay changed if
            // ringing fails.
            isOutgoingVideoEnabled = (mediaKind == CallMediaKind.Video);
            IsOutgoingVideoEnabledChanged(this, EventArgs.Empty);
            // NOTE: we decided we will not join here. When we leave from a dialog we leave the conversation. 
            // in other case we will need to reset self participant to avoid sharing video from previous call. 
            var participant = otherParticipants.First().Value.Identity;
            var participants = new[] { participant };
            // Video status handlers are hooked before ringing so status changes during ringing are
            // seen.
            SubscribeParticipantsVideoStatusChanged();
            if (isOutgoingVideoEnabled)
            {
                conversation.RingOthers(participants, isOutgoingVideoEnabled);
            }
            else
            {
                // Audio calls use the parameterless overload and do not pass the identity array.
                conversation.RingOthers();
            }
            DebugHelper.TraceExit();
        }

        private void JoinIncomingCall(CallMediaKind mediaKind)
        {
            DebugHelper.TraceEnter();
            isOutgoingVideoEnabled = (mediaKind == CallMediaKind.Video);
            IsOutgoingVideoEnabledChanged(this, EventArgs.Empty);
            // Only dialogs hook participant video before joining.
            if (Dialog)
            {
                // we need to subscribe to participants for video to start working
                SubscribeParticipantsVideoStatusChanged();
            }
            // The outgoing-video flag and its event are already updated when this throws.
            if (!conversation.JoinLiveSession())
            {
                throw new InvalidOperationException("Unable to join live session: " + conversation.Displayname);
            }
            DebugHelper.TraceExit();
        }

        private void DisposeAllParticipants()
        {
            foreach (KeyValuePair<uint, IParticipantFacade> participant in otherParticipants)
            {
                var participantCache = participant.Value as IDisposable;
                if (participantCache != null)
                {
                    participantCache.Dispose();
                }
            }
        }

        private bool OtherStreamsVideo
        {
            get
            {
                var participant = GetOtherDialogParticipant();
                IVideoFacade videoFacade;
                // True only after that participant's video was registered through
                // SubscribeForVideoStatusUpdate and reports Running.
                return subscribedParticipantsVideo.TryGetValue(participant, out videoFacade)
                    && videoFacade.VideoStatus == VideoStatus.Running;
            }
        }

        private List<uint> GetParticipantOids()
        {
            DebugHelper.TraceEnter();
            uint[] participantOids;
            conversation.GetParticipants(out participantOids, Conversation.PARTICIPANTFILTER.OTHER_CONSUMERS);
            DebugHelper.TraceExit();
            // A null oid array is treated as empty.
            return (participantOids ?? new uint[0]).ToList();
        }

        private IParticipantFacade GetParticipantByOid(uint oid)
        {
            DebugHelper.TraceEnter();
            IParticipantFacade participant;
            var comParticipant = new Participant();
            if (skylib.GetParticipant(oid, ref comParticipant))
            {
                participant = new ParticipantFacade(comParticipant);
                // Only found participants are stored, so a null facade is fetched again on the
                // next lookup. Callers assign the same value through the indexer, which overwrites
                // and does not throw.
                otherParticipants.Add(oid, participant);
            }
            else if (!skyLibService.IsValidState)
            {
                participant = new NullParticipantFacade();
            }
            else
            {
                // With the service valid, a missing participant throws. This can escape the
                // constructor or the participant-list handler.
                throw new InvalidOperationException("Cannot get a participant with id=" + oid + ".");
            }
            DebugHelper.TraceExit();
            return participant;
        }

        private void InitializeAllParticipants()
        {
            List<uint> participantOids = GetParticipantOids();
            foreach (uint participantOid in participantOids)
            {
                otherParticipants[participantOid] = GetSafeParticipant(participantOid);
            }
            selfParticipant = GetSelfParticipant();
        }

        private IParticipantFacade GetSafeParticipant(uint oid)
        {
            lock (participantLockObject)
            {
                // The lock makes the check and the add one step for concurrent callers.
                return otherParticipants.ContainsKey(oid)
                           ? otherParticipants[oid]
                           : GetParticipantByOid(oid);
            }
        }

        // other participant is one participant the user is talking to.
        private IParticipantFacade GetOtherDialogParticipant()
        {
            // Takes the first entry in dictionary order. In a dialog there is only one.
            return (otherParticipants != null && otherParticipants.Count > 0) 
                ? otherParticipants.First().Value 
                : null;
        }

        // SelfParticipant returns the Participant associated with ourself.
        private IParticipantFacade GetSelfParticipant()
        {
            uint[] oids;
            conversation.GetParticipants(out oids, Conversation.PARTICIPANTFILTER.MYSELF);
            // Returns null when there is no self participant or the lookup fails, so every user
            // checks for null.
            if (oids.Length > 0) 
            {
                var participant = new Participant();
                if (skylib.GetParticipant(oids[0], ref participant)) 
                {
                    return new ParticipantFacade(participant);
                }
            }
            return null;
        }

        private List<uint> GetRecentMessagesOids()
        {
            // A timestamp of 0 asks for messages since the Unix epoch.
            return GetMessageOidsSince(0);
        }

        private List<uint> GetMessageOidsSince(uint unixTimestamp)
        {
            DebugHelper.TraceEnter();
            var messagesList = new List<uint>();
            // After Dispose an empty list is returned without touching the conversation.
            if (!IsDisposed)
            {
                uint[] normalMessages, voiceMessages;
                //Mandatory call
                conversation.GetLastMessages(out normalMessages, out voiceMessages, unixTimestamp);
                if (normalMessages != null)
                {
                    // Normal oids come first and voice oids are appended, and null arrays are
                    // skipped.
                    messagesList.AddRange(normalMessages);
                }
                if (voiceMessages != null)
                {
                    messagesList.AddRange(voiceMessages);
                }
            }
            DebugHelper.TraceExit();
            return messagesList;
        }

        [SuppressMessage("Microsoft.Maintainability", 
            "CA1502:AvoidExcessiveComplexity", 
            Justification = "By Design")]
        private void InitializeEvents()
        {
            DebugHelper.TraceEnter();
            // Each event starts with a no-op delegate, so raising needs no null check. Removing
            // every subscriber still leaves the no-op in place.
            MessageChanged = (_, __) => { };
            DisplayNameChanged = (_, __) => { };
            ConsumptionHorizonChanged = (_, __) => { };
            UnconsumedMessageCountChanged = (_, __) => { };
            LastActivityTimestampChanged = (_, __) => { };
            Retired = (_, __) => { };
            ParticipantListChanged = (_, __) => { };
            CallStatusChanged = (_, __) => { };
            CallMuteStatusChanged = (_, __) => { };
            LastLeaveReasonChanged = (_, __) => { };
            IsOutgoingVideoEnabledChanged = (_, __) => { };
            ConversationUpgradedToConference = (_, __) => { };
            ReconnectOngoingCall = (_, __) => { };
            DebugHelper.TraceExit();
        }

        private void InitializeEventHandlers()
        {
            DebugHelper.TraceEnter();
            
            conversation.MessageEvent += Conversation_MessageEvent;
            // Each subscription is paired with its removal in delegatedDisposables, so Dispose
            // detaches every handler.
            delegatedDisposables.Add(() => conversation.MessageEvent -= Conversation_MessageEvent);

            conversation.PropertyChangeEvent += Conversation_PropertyChangeEvent;
            delegatedDisposables.Add(() => conversation.PropertyChangeEvent -= Conversation_PropertyChangeEvent);

            conversation.SpawnConferenceEvent += Conversation_SpawnConferenceEvent;
            delegatedDisposables.Add(() => conversation.SpawnConferenceEvent -= Conversation_SpawnConferenceEvent);

            conversation.ParticipantListChangeEvent += Conversation_ParticipantListChangeEvent;
            delegatedDisposables.Add(() => conversation.ParticipantListChangeEvent -= Conversation_ParticipantListChangeEvent);

            // LastLeaveReasonChanged is forwarded only when exactly one other participant exists
            // at construction. Participants added later are not hooked.
            if (Participants.Count() == 1)
            {
                IParticipantFacade singleParticipant = Participants.Single();
                singleParticipant.LastLeaveReasonChanged += SingleParticipant_LastLeaveReasonChanged;
                delegatedDisposables.Add(() => singleParticipant.LastLeaveReasonChanged -= SingleParticipant_LastLeaveReasonChanged);
            }

            DebugHelper.TraceExit();
        }

        private void Conversation_ParticipantListChangeEvent(Conversation sender, Conversation.OnParticipantListChangeEventArgs e)
        {
            List<uint> participantOids = GetParticipantOids();
            // Changes are detected by count only. A join and a leave together keep the count
            // equal, so nothing is updated and no event is raised.
            bool isCountChanged = (participantOids.Count != otherParticipants.Count);
            
            if (participantOids.Count > otherParticipants.Count)
            {
                AddNewParticipantsToList(participantOids);
            }
            else if (participantOids.Count < otherParticipants.Count)
            {
                RemoveParticipantsFromList(participantOids);
            }
            
            if (isCountChanged)
            {
                ParticipantListChanged(this, EventArgs.Empty);
            }
        }

        private void RemoveParticipantsFromList(List<uint> oids)
        {
            // The keys are copied first because removing entries while enumerating Keys throws
            // InvalidOperationException.
            var participants = new uint[otherParticipants.Count];
            otherParticipants.Keys.CopyTo(participants, 0);

            foreach (uint participantOid in participants)
            {
                if (!oids.Contains(participantOid))
                {
                    otherParticipants.Remove(participantOid);
                }
            }
        }

        private void AddNewParticipantsToList(List<uint> oids)
        {
            foreach (uint participantOid in oids)
            {
                if (!otherParticipants.ContainsKey(participantOid))
                {
                    otherParticipants[participantOid] = GetSafeParticipant(participantOid);
                }
            }
        }

        private void Conversation_SpawnConferenceEvent(Conversation sender, Conversation.OnSpawnConferenceEventArgs e)
        {
            try
            {
                var args = new ConferenceUpgradeEventArgs(Oid, e.spawnedObjectID);
                ConversationUpgradedToConference(this, args);
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so it still reaches the caller that
                // raised the SkyLib event. The other handlers do the same.
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
        }

        private void SingleParticipant_LastLeaveReasonChanged(object sender, EventArgs e)
        {
            DebugHelper.TraceEnter();
            try
            {
                LastLeaveReasonChanged(this, e);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
            DebugHelper.TraceExit();
        }

        private void Conversation_MessageEvent(Conversation sender, Conversation.OnMessageEventArgs e)
        {
            DebugHelper.TraceEnter();
            try
            {
                IMessageFacade newMessage = GetMessageByOid(e.messageObjectID);
                // Events are raised only for messages that resolve to a real facade.
                if (!(newMessage is NullMessageFacade))
                {
                    // NOTE: there could be multiple hooks to MessageChanged and we would like them get notified in order in which 
                    // they registered, so scheduler.CurrentThread could insert to the queue before Cyvotra Service is notified and this
                    // would break order notification
                    // ObserveOn => CurrentTrheadScheduler not preferable ( http://msdn.microsoft.com/en-us/library/hh244288.aspx )
                    var eventArgs = new MessageEventArgs(newMessage.Oid, Oid, newMessage.Timestamp);
                    MessageChanged(this, eventArgs);

                    // NOTE: this was originally binded to conversation.ConversationOid.PropertyChange.LastActivityTimestamp event
                    /// <remarks>Upon VM/IM arrival, both MessageEvent and PropertyChangeEvent(LastActivityTimestamp) are called. The order however, is different for VM and IM. For VM, 
                    /// PropertyChangeEvent(LastActivityTimestamp) comes first before MessageEvent, whereas for IM, MessageEvent comes first before PropertyChangeEvent. 
                    /// This causes problem in generating the list of PresentedMessage object in MessageHistory viewmodel. Basically, we need to check if the proper PresentedMessage with 
                    /// default TranscriptItem already exist before creating a new one. And this check cannot be done in a consistent way in both cases.</remarks>
                    LastActivityTimestampChanged(this, new LastActivityTimestampChangedEventArgs(Oid, newMessage.Timestamp));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
            DebugHelper.TraceExit();
        }
        
        private void Participant_VideoStatusChanged(object sender, EventArgs e)
        {
            DebugHelper.TraceEnter();
            try
            {
                var participant = (IParticipantFacade) sender;
                if (participant.VideoStatus == ParticipantVideoStatus.Available)
                {
                    IVideoFacade video = participant.Video;
                    SubscribeForVideoStatusUpdate(participant, video);
                    // The handler is called directly because the Available transition may already
                    // have happened without an event.
                    if (video.VideoStatus == VideoStatus.Available)
                    {
                        //It may happen that we do not receive an event regarding new video status. Checking.
                        Video_VideoStatusChangedEvent(video, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
            DebugHelper.TraceExit();
        }
        
        private void Video_VideoStatusChangedEvent(object sender, EventArgs e)
        {
            DebugHelper.TraceEnter();
            try
            {
                var videoFacade = (IVideoFacade) sender;
                VideoStatus newVideoStatus = videoFacade.VideoStatus;
                switch (newVideoStatus) 
                {
                    case VideoStatus.Available:
                        bool isVideoBelongingToSelf = selfParticipant != null
                                                   && selfParticipant.Video != null
                                                   && selfParticipant.Video.ParticipantIdentity == videoFacade.ParticipantIdentity;
                        // Other participants' video always starts. Our own video starts only while
                        // outgoing video is enabled.
                        if (!isVideoBelongingToSelf || isOutgoingVideoEnabled)
                        {
                            videoFacade.Start();
                        }
                        break;
                    case VideoStatus.Running:
                        CallStatusChanged(this, new CallStatusChangedEventArgs(Oid, CallStatus));
                        break;
                    case VideoStatus.NotStarted:
                    case VideoStatus.Stopping:
                        bool isVideoOfSelf = selfParticipant != null
                                              && selfParticipant.Video != null
                                              && selfParticipant.Video.ParticipantIdentity == videoFacade.ParticipantIdentity;
                        // Only other participants' video is stopped here, but the call status is
                        // still reported.
                        if (!isVideoOfSelf)
                        {
                            videoFacade.Stop();
                        }
                        CallStatusChanged(this, new CallStatusChangedEventArgs(Oid, CallStatus));
                        break;
                    case VideoStatus.Unknown:
                        // An Unknown status unhooks the video and drops it from
                        // subscribedParticipantsVideo.
                        UnsubscribeForVideoStatusUpdate(videoFacade);
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
            DebugHelper.TraceExit();
        }
        
        private void UnsubscribeForVideoStatusUpdate(IVideoFacade video)
        {
            // Matching uses ParticipantIdentity, which SubscribeForVideoStatusUpdate stamps on the
            // video. Only self and the first other participant are checked.
            if (selfParticipant != null
                && selfParticipant.Video != null
                && selfParticipant.Video.ParticipantIdentity == video.ParticipantIdentity)
            {
                selfParticipant.Video.VideoStatusChangedEvent -= Video_VideoStatusChangedEvent;
                subscribedParticipantsVideo.Remove(selfParticipant);
            }
            else
            {
                IParticipantFacade otherParticipant = GetOtherDialogParticipant();
                if (otherParticipant != null
                    && otherParticipant.Video != null
                    && otherParticipant.Video.ParticipantIdentity == video.ParticipantIdentity)
                {
                    otherParticipant.Video.VideoStatusChangedEvent -= Video_VideoStatusChangedEvent;
                    subscribedParticipantsVideo.Remove(otherParticipant);
                }
            }
        }

        private void StartDialogVideoForVideoEnabledParticipant(IParticipantFacade participant)
        {
            if (participant.VideoStatus == ParticipantVideoStatus.Available)
            {
                var video = participant.Video;
                SubscribeForVideoStatusUpdate(participant, video);
                video.Start();
            }
        }

        private void SubscribeForVideoStatusUpdate(IParticipantFacade participant, IVideoFacade video)
        {
            // The ContainsKey check keeps the same handler from being hooked twice. The identity
            // is set before hooking because the handlers compare identities.
            if (!subscribedParticipantsVideo.ContainsKey(participant))
            {
                subscribedParticipantsVideo[participant] = video;
                video.ParticipantIdentity = participant.Identity;
                video.VideoStatusChangedEvent += Video_VideoStatusChangedEvent;
            }
        }

        private void Conversation_PropertyChangeEvent(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
        {
            DebugHelper.TraceEnter();
            try
            {
                // NOTE: propKeys below applies to conversation only. There are handled in its conversation PropertyChangeHandler only.
                switch (e.propKey)
                {
                    case PROPKEY.CONVERSATION_DISPLAYNAME:
                        DisplayNameChanged(this, new ConversationDisplayNameChangeArgs(Oid, conversation.Displayname));
                        break;
                    case PROPKEY.CONVERSATION_LIVE_IS_MUTED:
                        CallMuteStatusChanged(this, new CallMuteStatusChangedEventArgs(Oid, conversation.LiveIsMuted));
                        break;
                    case PROPKEY.CONVERSATION_CONSUMPTION_HORIZON:
                        ConsumptionHorizonChanged(this, EventArgs.Empty);
                        break;
                    case PROPKEY.CONVERSATION_LOCAL_LIVESTATUS:
                        // If the user press EndCall during the call ringing, then the call is not ended immediately.
                        // The call is ended only when the ringing is over to avoid fallback.
                        // In this scenario we will notify the VM that the call status is Starting (again), so that it will updated the "End call" button.
                        if (lastLocalLiveStatus == LocalLiveStatus.ImLive && CallStatus == LocalLiveStatus.Starting)
                        {
                            ReconnectOngoingCall(this, new EventArgs());
                        }
                        else
                        {
                            CallStatusChanged(this, new CallStatusChangedEventArgs(Oid, CallStatus));
                        }
                        lastLocalLiveStatus = CallStatus;
                        // Leaving the live session unhooks participant video and turns outgoing
                        // video off.
                        if (CallStatus == LocalLiveStatus.OthersAreLive || CallStatus == LocalLiveStatus.IdleNoCall)
                        {
                            UnsubscribeParticipantsVideoStatusChanged();
                            isOutgoingVideoEnabled = false;
                            IsOutgoingVideoEnabledChanged(this, EventArgs.Empty);
                        }
                        else if (CallStatus == LocalLiveStatus.ImLive)
                        {
                            // On going live with video requested, our own video is started if it
                            // is Available.
                            if (isOutgoingVideoEnabled && selfParticipant != null)
                            {
                                StartDialogVideoForVideoEnabledParticipant(selfParticipant);
                            }
                        }
                        break;
                    case PROPKEY.CONVERSATION_UNCONSUMED_NORMAL_MESSAGES: // Number of unconsumed normal messages in CONVERSATION.
                    case PROPKEY.CONVERSATION_UNCONSUMED_ELEVATED_MESSAGES:
                        UnconsumedMessageCountChanged(this, EventArgs.Empty);
                        break;
                    case PROPKEY.CONVERSATION_LAST_ACTIVITY_TIMESTAMP:
                        var e2 = new LastActivityTimestampChangedEventArgs(Oid, LastActivityTimestamp);
                        LastActivityTimestampChanged(this, e2);
                        break;
                    case PROPKEY.CONVERSATION_MY_STATUS: 
                        if (conversation.MyStatus == Conversation.MY_STATUS.RETIRED_FORCEFULLY 
                            || conversation.MyStatus == Conversation.MY_STATUS.RETIRED_VOLUNTARILY)
                        {
                            Retired(this, EventArgs.Empty);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
            DebugHelper.TraceExit();
        }

        /// <summary>
        /// Each call adds another handler instance, so hooking twice makes the handler run twice
        /// until a matching unsubscribe.
        /// </summary>
        private void SubscribeParticipantsVideoStatusChanged()
        {
            DebugHelper.TraceEnter();
            foreach (IParticipantFacade otherParticipant in otherParticipants.Values)
            {
                otherParticipant.VideoStatusChangedEvent += Participant_VideoStatusChanged;
            }
            if (selfParticipant != null)
            {
                selfParticipant.VideoStatusChangedEvent += Participant_VideoStatusChanged;
            }
            DebugHelper.TraceExit();
        }

        private void UnsubscribeParticipantsVideoStatusChanged()
        {
            DebugHelper.TraceEnter();
            foreach (IParticipantFacade otherParticipant in otherParticipants.Values)
            {
                otherParticipant.VideoStatusChangedEvent -= Participant_VideoStatusChanged;
            }
            if (selfParticipant != null)
            {
                selfParticipant.VideoStatusChangedEvent -= Participant_VideoStatusChanged;
            }
            // Clearing lets SubscribeForVideoStatusUpdate hook video again on the next call.
            subscribedParticipantsVideo.Clear();
            DebugHelper.TraceExit();
        }

        #endregion

        /// <summary>
        /// Video sets the outgoing-video flag when a call starts or is joined, and Audio clears it.
        /// </summary>
        private enum CallMediaKind
        {
            Audio,
            Video
        }
    }
}
