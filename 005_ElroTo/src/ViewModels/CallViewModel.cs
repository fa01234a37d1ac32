namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using Microsoft.Devices;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Reactive;
    using Microsoft.Phone.Shell;
    using Cyvotra.Common;
    using Cyvotra.Common.Events;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Services.Interfaces.CallManagement;
    using Cyvotra.Vpwp7.UI;

    /// <summary>
    /// The call of one conversation as the conversation page shows it: starts, answers and ends voice, video and phone
    /// calls through the call service, follows the call's state (<see cref="CallVisualState"/>), mute, speaker, outgoing video,
    /// the own camera and the far video, and plays the ringtone and the other call sounds.
    /// </summary>
    public sealed class CallViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("CallViewModel");
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        /// <summary>
        /// Guards only the read, compare and write of callVisualState in ApplyCallVisualState.
        /// Everything that follows a state change runs outside it.
        /// </summary>
        private readonly object stateLock = new object();

        private readonly string contactId;
        private readonly ICallService callService;
        private readonly IAccountService accountService;
        private readonly ISkyLibService skyLibService;
        private readonly ISoundPlaybackService soundPlaybackService;
        private readonly IVideoCallControllerService videoCallControllerService;
        private readonly IEventAggregator eventAggregator;
        private readonly IMessageBoxService messageBoxService;
        private readonly IContactsService contactsService;
        private readonly INavigationService navigationService;
        private readonly IDispatcherService dispatcherService;
        private readonly IPhoneApplicationService phoneApplicationService;
        private readonly IChatMessageVibrationService chatMessageVibrationService;

        /// <summary>
        /// Guarded by a lock on the list itself. Each action is held at most once. OnCallEnded runs
        /// a copy of the list, so the lock is not held while the actions run.
        /// </summary>
        private readonly List<Action> callDisconnectActions = new List<Action>();

        private uint conversationOid;
        private bool isConferenceCall;
        /// <summary>
        /// Holds the subscriptions for the present conversationOid. It is disposed and replaced
        /// whenever the oid changes, so it is kept apart from disposables.
        /// </summary>
        private CompositeDisposable conversationDisposables = new CompositeDisposable();
        private IDisposable soundDisposable;
        private IDisposable messageVibrationDisposable;
        private bool isRingtonePlaying;
        /// <summary>
        /// Records whether the speaker was on before the ringtone forced it on, so that StopSound
        /// goes back to the handset only when it was off.
        /// </summary>
        private bool isSpeakerSelectedBeforeRingtone;
        private bool isOutgoingRingbackPlaying;

        private CallVisualState callVisualState = CallVisualState.None;
        private CallFlowState callFlowState = CallFlowState.None;
        private bool muted;
        private bool isRemotePartyCapableOfReceivingVideo;
        private bool isPhoneCall;
        private bool isFailureReported;
        /// <summary>
        /// The number last passed to OnStartPhoneCall. A failure report uses it, or falls back to
        /// contactId when it is null.
        /// </summary>
        private string dialledNumber;
        private IDispatcherTimer callTimer;
        /// <summary>
        /// UTC time at which the call became connected. CallStatusText counts the shown duration
        /// from it.
        /// </summary>
        private DateTime callConnectedTime;

        private Action callTargetNameUpdateAction;
        private Action rendererCreatedAction;
        private Action updateCallCapabilityAction;
        private Action<string, string> failToCallAction;
        private Action<CallViewModel> conferenceUpgradeAction;

        private ICommand startAudioCallCommand;
        private ICommand startVideoCallCommand;
        private ICommand startPhoneCallCommand;
        private ICommand startCyvotraCallCommand;
        private ICommand answerCallCommand;
        private ICommand answerVideoCallCommand;
        private ICommand rejectCallCommand;
        private ICommand endCallCommand;
        private ICommand muteCallCommand;
        private ICommand toggleAudioDeviceCommand;
        private ICommand toggleOutgoingVideoCommand;
        private ICommand sendDtmfCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CallViewModel"/> class for the call with a contact in a conversation.
        /// </summary>
        public CallViewModel(
            uint conversationOid,
            string contactId,
            ICallService callService,
            IAccountService accountService,
            ISkyLibService skyLibService,
            ISoundPlaybackService soundPlaybackService,
            IVideoCallControllerService videoCallControllerService,
            IEventAggregator eventAggregator,
            IMessageBoxService messageBoxService,
            IContactsService contactsService,
            INavigationService navigationService,
            IDispatcherService dispatcherService,
            IPhoneApplicationService phoneApplicationService,
            IChatMessageVibrationService chatMessageVibrationService)
        {
            VerifyArgument.IsNotNull(callService, "callService");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");
            VerifyArgument.IsNotNull(soundPlaybackService, "soundPlaybackService");
            VerifyArgument.IsNotNull(videoCallControllerService, "videoCallControllerService");
            VerifyArgument.IsNotNull(eventAggregator, "eventAggregator");
            VerifyArgument.IsNotNull(messageBoxService, "messageBoxService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");
            VerifyArgument.IsNotNull(dispatcherService, "dispatcherService");
            VerifyArgument.IsNotNull(phoneApplicationService, "phoneApplicationService");
            VerifyArgument.IsNotNull(chatMessageVibrationService, "chatMessageVibrationService");

            this.conversationOid = conversationOid;
            this.contactId = contactId;
            this.callService = callService;
            this.accountService = accountService;
            this.skyLibService = skyLibService;
            this.soundPlaybackService = soundPlaybackService;
            this.videoCallControllerService = videoCallControllerService;
            this.eventAggregator = eventAggregator;
            this.messageBoxService = messageBoxService;
            this.contactsService = contactsService;
            this.navigationService = navigationService;
            this.dispatcherService = dispatcherService;
            this.phoneApplicationService = phoneApplicationService;
            this.chatMessageVibrationService = chatMessageVibrationService;

            // These two actions take no conversation oid, so they are held for the life of the
            // view model rather than per conversation.
            this.disposables.Add(this.callService.SetCallCapabilityUpdateAction(this.OnCallCapabilityUpdated));
            this.disposables.Add(this.callService.SetIsOutgoingVideoEnabledUpdateAction(this.OnIsOutgoingVideoEnabledUpdated));
            this.eventAggregator.Subscribe<CameraUpdateOrientationEvent, PageOrientation>(this, this.OnCameraUpdateOrientation);
            // The unsubscribe is registered with the other disposables, so Dispose undoes the
            // Subscribe above.
            this.disposables.Add(Disposable.Create(() => this.eventAggregator.Unsubscribe<CameraUpdateOrientationEvent, PageOrientation>(this.OnCameraUpdateOrientation)));

            // Video capability and name updates are followed only for Cyvotra contacts. For the
            // others, IsRemotePartyCapableOfReceivingVideo stays false.
            if (this.IsCyvotraContact)
            {
                this.disposables.Add(this.contactsService.GetVideoCapableAsync(this.contactId, this.OnVideoCapableChanged));
                this.disposables.Add(this.contactsService.GetDisplayNameAsync(this.contactId, _ => this.NotifyCallTargetNameChanged()));
            }

            // With a conversation oid of 0 this subscribes to nothing. A later FollowConversation
            // or SetToConferenceCall subscribes once an oid is known.
            this.SubscribeToConversation();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when an outgoing call is started from here.
        /// </summary>
        public event EventHandler CallStarted = (sender, e) => { };

        /// <summary>
        /// Raised when the one-to-one call became a conference; the arguments carry the oid of the former conversation.
        /// </summary>
        public event EventHandler<UpgradeToConferenceEventArgs> CallUpgradedToConference = (sender, e) => { };

        /// <summary>
        /// Raised, on the thread that reports the call's state, when <see cref="CallVisualState"/> changes.
        /// </summary>
        public event EventHandler CallVisualStateChanged = (sender, e) => { };

        #endregion

        #region Properties

        /// <summary>
        /// Gets the id of the contact called or calling.
        /// </summary>
        public string ContactId
        {
            get { return this.contactId; }
        }

        /// <summary>
        /// Gets a value indicating whether the contact is one of the phone's address book.
        /// </summary>
        public bool IsNativeContact
        {
            get { return this.contactsService is INativeContactsService; }
        }

        /// <summary>
        /// Gets the oid of the conversation that holds the call.
        /// </summary>
        public uint ConversationOid
        {
            get { return this.conversationOid; }
        }

        /// <summary>
        /// Gets or sets the context in which the call runs (see <see cref="ViewModels.CallFlowState"/>).
        /// </summary>
        public CallFlowState CallFlowState
        {
            get
            {
                return this.callFlowState;
            }

            set
            {
                if (this.callFlowState != value)
                {
                    this.callFlowState = value;
                    this.NotifyOnUiThread("CallFlowState");
                }
            }
        }

        /// <summary>
        /// Gets the state of the call as the page shows it.
        /// </summary>
        public CallVisualState CallVisualState
        {
            get { return this.callVisualState; }
        }

        /// <summary>
        /// Gets the name shown for the other end of the call.
        /// </summary>
        public string CallTargetDisplayName
        {
            get
            {
                // The order matters. A withheld number never shows its id, and a conference takes
                // its name from the call even when contactId is empty.
                if (this.IsUndisclosedPSTN)
                {
                    return LocalizedStrings.UnknownNumber;
                }

                if (this.isConferenceCall)
                {
                    return this.callService.GetCallDisplayName(this.conversationOid);
                }

                if (string.IsNullOrEmpty(this.contactId))
                {
                    return string.Empty;
                }

                if (this.IsPstnContact)
                {
                    return this.contactsService.GetDisplayNameForPstnContact(this.contactId);
                }

                return this.contactsService.GetDisplayName(this.contactId);
            }
        }

        /// <summary>
        /// Gets the line under the name: what the call is doing, and how long it has lasted once connected.
        /// </summary>
        public string CallStatusText
        {
            get
            {
                switch (this.callVisualState)
                {
                    case CallVisualState.StartingAudio:
                    case CallVisualState.StartingVideo:
                        return LocalizedStrings.CallStatusCalling;
                    case CallVisualState.RingingAudio:
                    case CallVisualState.RingingVideo:
                        return LocalizedStrings.CallStatusIncomingCall;
                    case CallVisualState.OnHold:
                        return LocalizedStrings.CallStatusOnHold;
                    case CallVisualState.Disconnecting:
                        return LocalizedStrings.CallStatusCallEnded;
                    case CallVisualState.None:
                        return string.Empty;
                    default:
                        // Every ongoing or connected state falls here. For example, 125 s gives
                        // "02:05". Minutes are not wrapped into hours, so 3903 s gives "65:03".
                        var duration = DateTime.UtcNow - this.callConnectedTime;
                        return string.Format("{0:00}:{1:00}", (int)duration.TotalMinutes, duration.Seconds);
                }
            }
        }

        /// <summary>
        /// Gets the camera in use for the own video.
        /// </summary>
        public CameraType CurrentCamera
        {
            get { return this.videoCallControllerService.CurrentCamera; }
        }

        /// <summary>
        /// Gets a value indicating whether a new call can be started (no other call is going on).
        /// </summary>
        public bool IsCallCapable
        {
            get { return this.callService.CallCapability == CapabilityStatus.Enabled; }
        }

        /// <summary>
        /// Gets a value indicating whether the phone is connected to the network.
        /// </summary>
        public bool IsNetworkConnected
        {
            get { return this.skyLibService.IsNetworkConnected(); }
        }

        /// <summary>
        /// Gets a value indicating whether the own video is sent in the call.
        /// </summary>
        public bool IsOutgoingVideoEnabled
        {
            get
            {
                // With no conversation the service is not asked, and the answer is false.
                return this.conversationOid != 0 && this.callService.GetIsOutgoingVideoEnabled(this.conversationOid);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the contact is a phone number.
        /// </summary>
        public bool IsPstnContact
        {
            get
            {
                // Address book contacts and withheld numbers are never PSTN contacts, whatever the
                // service says.
                return !string.IsNullOrEmpty(this.contactId) && !this.IsNativeContact && !this.IsUndisclosedPSTN && this.contactsService.IsPstnContact(this.contactId);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the contact is not in the contact list.
        /// </summary>
        public bool IsUnknownContact
        {
            get
            {
                return !string.IsNullOrEmpty(this.contactId) && !this.IsNativeContact && !this.IsUndisclosedPSTN && !this.contactsService.IsContactKnownToService(this.contactId);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the contact is a phone number that the caller withheld.
        /// </summary>
        public bool IsUndisclosedPSTN
        {
            get
            {
                return !string.IsNullOrEmpty(this.contactId) && this.contactId.ToLower().StartsWith(Constants.ContactUndisclosedPstn);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the contact can take video calls.
        /// </summary>
        public bool IsRemotePartyCapableOfReceivingVideo
        {
            get { return this.isRemotePartyCapableOfReceivingVideo; }
        }

        /// <summary>
        /// Gets whether a Cyvotra call (not a phone call) can be made to the contact.
        /// </summary>
        public Visibility CyvotraToCyvotraVisibility
        {
            get
            {
                if (this.IsNativeContact)
                {
                    // An address book contact gets a Cyvotra call only when it has a Cyvotra
                    // identity.
                    return string.IsNullOrEmpty(this.contactsService.GetCyvotraIdentity(this.contactId)) ? Visibility.Collapsed : Visibility.Visible;
                }

                return this.IsCyvotraContact ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets the contact's mobile number.
        /// </summary>
        public string MobileNumber
        {
            get { return this.GetPhoneNumber(this.contactsService.GetMobile); }
        }

        /// <summary>
        /// Gets the contact's home number.
        /// </summary>
        public string HomeNumber
        {
            get { return this.GetPhoneNumber(this.contactsService.GetHome); }
        }

        /// <summary>
        /// Gets the contact's office number.
        /// </summary>
        public string OfficeNumber
        {
            get { return this.GetPhoneNumber(this.contactsService.GetOffice); }
        }

        /// <summary>
        /// Gets whether the contact has a mobile number to call.
        /// </summary>
        public Visibility MobileNumberVisibility
        {
            get { return string.IsNullOrEmpty(this.MobileNumber) ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Gets whether the contact has a home number to call.
        /// </summary>
        public Visibility HomeNumberVisibility
        {
            get { return string.IsNullOrEmpty(this.HomeNumber) ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Gets whether the contact has an office number to call.
        /// </summary>
        public Visibility OfficeNumberVisibility
        {
            get { return string.IsNullOrEmpty(this.OfficeNumber) ? Visibility.Collapsed : Visibility.Visible; }
        }

        /// <summary>
        /// Gets a value indicating whether the sound goes to the loudspeaker.
        /// </summary>
        public bool IsSpeakerSelected
        {
            get { return this.skyLibService.IsSpeakerSelected; }
        }

        /// <summary>
        /// Gets a value indicating whether the microphone is muted.
        /// </summary>
        public bool Muted
        {
            get { return this.muted; }
        }

        /// <summary>
        /// Gets the renderer of the far end's video.
        /// </summary>
        public IVideoRenderer VideoRenderer
        {
            get { return this.videoCallControllerService.VideoRenderer; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command that starts a voice call (or offers the numbers to call, for a contact that has only numbers).
        /// </summary>
        public ICommand StartAudioCall
        {
            get
            {
                if (this.startAudioCallCommand == null)
                {
                    this.startAudioCallCommand = new RelayCommand(this.OnStartAudioCall);
                }

                return this.startAudioCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that starts a video call.
        /// </summary>
        public ICommand StartVideoCall
        {
            get
            {
                if (this.startVideoCallCommand == null)
                {
                    this.startVideoCallCommand = new RelayCommand(this.OnStartVideoCall);
                }

                return this.startVideoCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that calls a phone number (its parameter; the contact's own number when none is given).
        /// </summary>
        public ICommand StartPhoneCall
        {
            get
            {
                if (this.startPhoneCallCommand == null)
                {
                    this.startPhoneCallCommand = new RelayCommand<string>(this.OnStartPhoneCall);
                }

                return this.startPhoneCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that makes a Cyvotra voice call to the contact (for an address book contact, to its Cyvotra name).
        /// </summary>
        public ICommand StartCyvotraCall
        {
            get
            {
                if (this.startCyvotraCallCommand == null)
                {
                    this.startCyvotraCallCommand = new RelayCommand(this.OnStartCyvotraCall);
                }

                return this.startCyvotraCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that answers the ringing call with voice.
        /// </summary>
        public ICommand AnswerCall
        {
            get
            {
                if (this.answerCallCommand == null)
                {
                    this.answerCallCommand = new RelayCommand(this.OnAnswerCall);
                }

                return this.answerCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that answers the ringing call with video.
        /// </summary>
        public ICommand AnswerVideoCall
        {
            get
            {
                if (this.answerVideoCallCommand == null)
                {
                    this.answerVideoCallCommand = new RelayCommand(this.OnAnswerVideoCall);
                }

                return this.answerVideoCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that rejects the ringing call or stops the call that is starting.
        /// </summary>
        public ICommand RejectCall
        {
            get
            {
                if (this.rejectCallCommand == null)
                {
                    // RejectCall and EndCall both run OnRejectCall. They differ only in when they
                    // can run: RejectCall while ringing or starting, EndCall in any active state.
                    this.rejectCallCommand = new RelayCommand(this.OnRejectCall, () => IsRinging(this.callVisualState) || IsStarting(this.callVisualState));
                }

                return this.rejectCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that hangs up the call; it can run while a call is going on.
        /// </summary>
        public ICommand EndCall
        {
            get
            {
                if (this.endCallCommand == null)
                {
                    this.endCallCommand = new RelayCommand(this.OnRejectCall, () => IsActive(this.callVisualState));
                }

                return this.endCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that mutes or unmutes the microphone.
        /// </summary>
        public ICommand MuteCall
        {
            get
            {
                if (this.muteCallCommand == null)
                {
                    this.muteCallCommand = new RelayCommand(this.OnMuteCall);
                }

                return this.muteCallCommand;
            }
        }

        /// <summary>
        /// Gets the command that switches the sound between the loudspeaker and the handset.
        /// </summary>
        public ICommand ToggleAudioDevice
        {
            get
            {
                if (this.toggleAudioDeviceCommand == null)
                {
                    this.toggleAudioDeviceCommand = new RelayCommand(this.OnToggleAudioDevice);
                }

                return this.toggleAudioDeviceCommand;
            }
        }

        /// <summary>
        /// Gets the command that turns the own video on or off.
        /// </summary>
        public ICommand ToggleOutgoingVideo
        {
            get
            {
                if (this.toggleOutgoingVideoCommand == null)
                {
                    this.toggleOutgoingVideoCommand = new RelayCommand(this.OnToggleOutgoingVideo);
                }

                return this.toggleOutgoingVideoCommand;
            }
        }

        /// <summary>
        /// Gets the command that sends a DTMF tone (its parameter) in the call.
        /// </summary>
        public ICommand SendDtmf
        {
            get
            {
                if (this.sendDtmfCommand == null)
                {
                    this.sendDtmfCommand = new RelayCommand<DtmfTone>(this.OnSendDtmf);
                }

                return this.sendDtmfCommand;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes up the call's present state from the call service: a call ringing for me rings (with the ringtone).
        /// </summary>
        public void HandleRingingCall()
        {
            // With no conversation yet there is no call state to take up.
            if (this.conversationOid == 0)
            {
                return;
            }

            var callState = this.callService.GetCallState(this.conversationOid);
            if (callState == CallState.None)
            {
                // No state known yet: keep what is shown.
                return;
            }

            this.ApplyCallVisualState(ToCallVisualState(callState));
        }

        /// <summary>
        /// Makes this the call of the given conference conversation.
        /// </summary>
        public void SetToConferenceCall(uint conferenceOid)
        {
            this.isConferenceCall = true;
            // The same oid keeps its subscriptions. Only a different oid resubscribes.
            if (conferenceOid != this.conversationOid)
            {
                this.conversationOid = conferenceOid;
                this.SubscribeToConversation();
            }

            this.NotifyCallTargetNameChanged();
        }

        /// <summary>
        /// Sets the action told when the call became a conference (with the view model that now holds it).
        /// </summary>
        public void RegisterConferenceUpgradeAction(Action<CallViewModel> action)
        {
            this.conferenceUpgradeAction = action;
        }

        /// <summary>
        /// Sets the action told when a call fails, with the message to show and the number called.
        /// </summary>
        public void RegisterFailToCallAction(Action<string, string> action)
        {
            this.failToCallAction = action;
        }

        /// <summary>
        /// Adds an action to run when the call ends.
        /// </summary>
        public void ObserveCallDisconnectAction(Action action)
        {
            VerifyArgument.IsNotNull(action, "action");
            lock (this.callDisconnectActions)
            {
                // A repeated registration is ignored. OnCallBegun registers the same observer at
                // every call start, and this keeps it to one run per call end.
                if (!this.callDisconnectActions.Contains(action))
                {
                    this.callDisconnectActions.Add(action);
                }
            }
        }

        /// <summary>
        /// Removes an action added by <see cref="ObserveCallDisconnectAction"/>.
        /// </summary>
        public void RemoveObserveCallDisconnectAction(Action action)
        {
            lock (this.callDisconnectActions)
            {
                // Removing an action that was never added does nothing.
                this.callDisconnectActions.Remove(action);
            }
        }

        /// <summary>
        /// Sets the action to run when the name of the other end changes.
        /// </summary>
        public void SetCallTargetNameUpdateAction(Action action)
        {
            this.callTargetNameUpdateAction = action;
        }

        /// <summary>
        /// Clears the action set by <see cref="SetCallTargetNameUpdateAction"/>.
        /// </summary>
        public void ClearCallTargetNameUpdateAction()
        {
            this.callTargetNameUpdateAction = null;
        }

        /// <summary>
        /// Sets the action to run when the renderer of the far video has been created.
        /// </summary>
        public void SetRendererCreatedAction(Action action)
        {
            this.rendererCreatedAction = action;
        }

        /// <summary>
        /// Clears the action set by <see cref="SetRendererCreatedAction"/>.
        /// </summary>
        public void ClearRendererCreatedAction()
        {
            this.rendererCreatedAction = null;
        }

        /// <summary>
        /// Sets the action to run when <see cref="IsCallCapable"/> changes.
        /// </summary>
        public void SetUpdateCallCapabilityAction(Action action)
        {
            this.updateCallCapabilityAction = action;
        }

        /// <summary>
        /// Clears the action set by <see cref="SetUpdateCallCapabilityAction"/>.
        /// </summary>
        public void ClearUpdateCallCapabilityAction()
        {
            this.updateCallCapabilityAction = null;
        }

        /// <summary>
        /// Starts the own camera, showing its preview in the given rectangle.
        /// </summary>
        public void StartCamera(Rectangle previewRect, PageOrientation orientation)
        {
            this.videoCallControllerService.StartCamera(this.conversationOid, previewRect, orientation);
        }

        /// <summary>
        /// Stops the own camera.
        /// </summary>
        public void StopCamera()
        {
            // Uses the present oid. The overload lets a caller stop the camera of a conversation
            // this view model has since left, such as after a conference upgrade.
            this.StopCamera(this.conversationOid);
        }

        /// <summary>
        /// Stops the own camera of the given conversation's call.
        /// </summary>
        public void StopCamera(uint oid)
        {
            this.videoCallControllerService.StopCamera(oid);
        }

        /// <summary>
        /// Switches between the front and the back camera.
        /// </summary>
        public void SwitchCamera(Rectangle previewRect, PageOrientation orientation)
        {
            this.videoCallControllerService.SwitchCamera(previewRect, orientation);
            this.NotifyOnUiThread("CurrentCamera");
        }

        /// <summary>
        /// Goes back to the camera a call starts with.
        /// </summary>
        public void ResetCamera()
        {
            this.videoCallControllerService.ResetCamera();
            this.NotifyOnUiThread("CurrentCamera");
        }

        /// <summary>
        /// Starts rendering the far video.
        /// </summary>
        public void StartRenderer()
        {
            // The live-call oid is set before the renderer starts for the same conversation.
            this.videoCallControllerService.SetLiveCallConversationOid(this.conversationOid);
            this.videoCallControllerService.StartRenderer(this.conversationOid);
        }

        /// <summary>
        /// Stops rendering the far video.
        /// </summary>
        public void StopRenderer()
        {
            this.StopRenderer(this.conversationOid);
        }

        /// <summary>
        /// Stops rendering the far video of the given conversation's call.
        /// </summary>
        public void StopRenderer(uint oid)
        {
            this.videoCallControllerService.StopRenderer(oid);
        }

        /// <summary>
        /// Pauses rendering the far video.
        /// </summary>
        public void PauseRenderer()
        {
            this.videoCallControllerService.PauseRenderer();
        }

        /// <summary>
        /// Resumes rendering the far video.
        /// </summary>
        public void ResumeRenderer()
        {
            this.videoCallControllerService.ResumeRenderer();
        }

        /// <summary>
        /// Releases the subscriptions and stops any sound.
        /// </summary>
        public void Dispose()
        {
            // Nothing is released unless the guard allows it.
            if (this.disposeGuard.CanDispose)
            {
                this.StopSound();
                this.StopMessageVibration();
                if (this.callTimer != null)
                {
                    this.callTimer.Stop();
                }

                // Disposed on its own, because it is replaced per conversation and is not part of
                // disposables.
                this.conversationDisposables.Dispose();
                this.disposables.Dispose();
            }
        }

        #endregion

        #region Methods

        private bool IsCyvotraContact
        {
            get
            {
                // A Cyvotra contact is any non-empty id that is not from the address book, not
                // withheld and not a PSTN number.
                return !string.IsNullOrEmpty(this.contactId) && !this.IsNativeContact && !this.IsUndisclosedPSTN && !this.contactsService.IsPstnContact(this.contactId);
            }
        }

        private static bool IsActive(CallVisualState state)
        {
            return state != CallVisualState.None && state != CallVisualState.Disconnecting;
        }

        private static bool IsRinging(CallVisualState state)
        {
            return state == CallVisualState.RingingAudio || state == CallVisualState.RingingVideo;
        }

        private static bool IsStarting(CallVisualState state)
        {
            return state == CallVisualState.StartingAudio || state == CallVisualState.StartingVideo;
        }

        /// <summary>
        /// Voicemail states show as an ongoing voice call. Any state not listed, NotInCall among
        /// them, shows as None.
        /// </summary>
        private static CallVisualState ToCallVisualState(CallState callState)
        {
            switch (callState)
            {
                case CallState.Starting:
                    return CallVisualState.StartingAudio;
                case CallState.StartingVideoCall:
                    return CallVisualState.StartingVideo;
                case CallState.Incoming:
                    return CallVisualState.RingingAudio;
                case CallState.IncomingVideoCall:
                    return CallVisualState.RingingVideo;
                case CallState.AudioCall:
                case CallState.RecordingVoiceMail:
                case CallState.PlayingVoicemail:
                    return CallVisualState.OngoingAudioCall;
                case CallState.VideoIncoming:
                    return CallVisualState.OngoingVideoCallOneWayIn;
                case CallState.VideoOutgoing:
                    return CallVisualState.OngoingVideoCallOneWayOut;
                case CallState.VideoTwoWay:
                    return CallVisualState.OngoingVideoCallTwoWay;
                case CallState.OnHoldLocally:
                case CallState.OnHoldRemotely:
                    return CallVisualState.OnHold;
                case CallState.Ending:
                    return CallVisualState.Disconnecting;
                default:
                    return CallVisualState.None;
            }
        }

        private static string NormalizedSound(string sound)
        {
            return StringResourceHelper.NormalizeStringResource(sound);
        }

        private string GetPhoneNumber(Func<string, string> numberOf)
        {
            // A withheld number has no numbers. The null makes the matching visibility Collapsed.
            if (string.IsNullOrEmpty(this.contactId) || this.IsUndisclosedPSTN)
            {
                return null;
            }

            return numberOf(this.contactId);
        }

        /// <summary>
        /// Follows the call of the present conversation: its state, mute, leave reason, participants' voice,
        /// conference upgrade, reconnection and the far video's renderer.
        /// </summary>
        private void SubscribeToConversation()
        {
            // The old subscriptions go first, so callbacks for the previous conversation stop. A
            // disposed CompositeDisposable disposes anything added to it at once, so a fresh one
            // is needed.
            this.conversationDisposables.Dispose();
            this.conversationDisposables = new CompositeDisposable();

            if (this.conversationOid == 0)
            {
                return;
            }

            // The oid is captured per subscription. Callbacks then carry the oid they were
            // registered for, and OnCallStateChanged drops them once conversationOid has moved on.
            var oid = this.conversationOid;
            this.conversationDisposables.Add(this.callService.SetStatusUpdateAction((_, callState) => this.OnCallStateChanged(oid, callState), oid));
            this.conversationDisposables.Add(this.callService.SetMuteStatusUpdateAction(this.OnMuteStatusChanged, oid));
            this.conversationDisposables.Add(this.callService.SetLeaveReasonUpdateAction(oid, () => this.OnLeaveReasonUpdated(oid)));
            this.conversationDisposables.Add(this.callService.SetParticipantVoiceStatusUpdateAction(oid, this.OnParticipantVoiceStatusChanged));
            this.conversationDisposables.Add(this.callService.SetConferenceCallUpgradeAction(oid, this.OnConferenceCallUpgrade));
            this.conversationDisposables.Add(this.callService.SetCallReconnectingAction(oid, (isVideo, callState) => this.OnCallStateChanged(oid, callState)));
            this.conversationDisposables.Add(this.videoCallControllerService.SetVideoRendererCreatedAction(oid, this.OnRendererCreated));
        }

        /// <summary>
        /// Moves this view model to the conversation in which the call was started, when it differs.
        /// </summary>
        private void FollowConversation(uint oid)
        {
            if (oid != 0 && oid != this.conversationOid)
            {
                this.conversationOid = oid;
                this.SubscribeToConversation();
            }
        }

        private void OnStartAudioCall()
        {
            // An address book contact, or a PSTN contact with two or more numbers, gets the call
            // grid instead of a call.
            if (this.IsNativeContact || (this.IsPstnContact && this.HasSeveralNumbers()))
            {
                // Offer the numbers (and the Cyvotra call) to choose from.
                this.eventAggregator.Publish<ToggleNativeApplicationBarEvent, bool>(false)
                    .Publish<ToggleCallGridEvent, bool>(true);
                return;
            }

            if (this.IsPstnContact)
            {
                this.OnStartPhoneCall(this.contactId);
                return;
            }

            this.StartCall(false, () => this.callService.StartOneToOneAudioCallAsync(this.contactId));
        }

        private void OnStartCyvotraCall()
        {
            // For an address book contact the call goes to its Cyvotra identity. With no identity,
            // nothing happens.
            var identity = this.IsNativeContact ? this.contactsService.GetCyvotraIdentity(this.contactId) : this.contactId;
            if (!string.IsNullOrEmpty(identity))
            {
                this.StartCall(false, () => this.callService.StartOneToOneAudioCallAsync(identity));
            }
        }

        private void OnStartVideoCall()
        {
            this.StartCall(false, () => this.callService.StartOneToOneVideoCallAsync(this.contactId), CallVisualState.StartingVideo);
        }

        private void OnStartPhoneCall(string number)
        {
            // With no number given, the contact's own id is dialled.
            if (string.IsNullOrEmpty(number))
            {
                number = this.contactId;
            }

            // Stored before the network check, so the failure report below and CheckFailedCall
            // both have the number.
            this.dialledNumber = number;

            if (!this.IsNetworkConnected)
            {
                this.ReportFailure(LocalizedStrings.CallFailedForNoNetwork, number);
                return;
            }

            // The contact's own id is called as the contact. Any other number goes through the
            // two-argument overload, with the number in both places.
            if (number == this.contactId)
            {
                this.StartCall(true, () => this.callService.StartOneToOneAudioCallAsync(this.contactId));
            }
            else
            {
                this.StartCall(true, () => this.callService.StartOneToOneAudioCallAsync(number, number));
            }
        }

        private void StartCall(bool phoneCall, Func<uint> start, CallVisualState startingState = CallVisualState.StartingAudio)
        {
            // With no contact, or a call already active (ringing and starting included), the
            // request is ignored.
            if (string.IsNullOrEmpty(this.contactId) || IsActive(this.callVisualState))
            {
                return;
            }

            this.isPhoneCall = phoneCall;
            // Cleared per attempt, so a failure reported while start() runs can be told apart
            // below.
            this.isFailureReported = false;
            this.eventAggregator.Publish<ToggleCallGridEvent, bool>(false);

            // An oid of 0 leaves the present conversation in place, because FollowConversation
            // ignores 0.
            var oid = start();
            this.FollowConversation(oid);
            // Set after FollowConversation, so the video service gets the new conversation's oid.
            this.videoCallControllerService.SetLiveCallConversationOid(this.conversationOid);
            // Releases any earlier sound before the call-initiated sound takes its place.
            this.StopSound();
            this.soundDisposable = this.soundPlaybackService.PlaySoundFromFile(this.conversationOid, NormalizedSound(LocationStrings.SOUND_CALL_INITIATED));

            this.ApplyCallVisualState(startingState);
            this.CallStarted(this, EventArgs.Empty);

            if (this.isFailureReported)
            {
                // The engine refused the call before it was shown as starting.
                this.ApplyCallVisualState(CallVisualState.None);
                return;
            }

            // The engine may have moved on while this view model was following the new conversation.
            this.HandleRingingCall();
        }

        private bool HasSeveralNumbers()
        {
            var count = 0;
            foreach (var number in new[] { this.MobileNumber, this.HomeNumber, this.OfficeNumber })
            {
                if (!string.IsNullOrEmpty(number))
                {
                    count++;
                }
            }

            // Counts non-empty numbers. Mobile and office give 2 and true. A mobile number alone
            // gives 1 and false.
            return count > 1;
        }

        private void OnAnswerCall()
        {
            this.StopSound();
            this.callService.AnswerOneToOneCallWithAudio(this.conversationOid);
        }

        private void OnAnswerVideoCall()
        {
            this.StopSound();
            this.callService.AnswerOneToOneCallWithVideo(this.conversationOid);
        }

        private void OnRejectCall()
        {
            this.StopSound();
            if (this.conversationOid != 0)
            {
                this.callService.StopCallAsync(this.conversationOid);
            }

            // A call that the engine has already ended (or never started) leaves the screen too.
            this.HandleRingingCall();
        }

        private void OnMuteCall()
        {
            if (this.conversationOid == 0)
            {
                return;
            }

            this.callService.ToggleMuted(this.conversationOid);
            // Read back from the service rather than flipped here, so Muted shows what the engine
            // holds.
            this.muted = this.callService.GetIsMuted(this.conversationOid);
            this.NotifyOnUiThread("Muted");
        }

        private void OnToggleAudioDevice()
        {
            if (this.skyLibService.IsSpeakerSelected)
            {
                this.skyLibService.SelectHandset();
            }
            else
            {
                this.skyLibService.SelectSpeaker();
            }

            this.NotifyOnUiThread("IsSpeakerSelected");
        }

        private void OnToggleOutgoingVideo()
        {
            if (this.conversationOid == 0)
            {
                return;
            }

            this.callService.ToggleOutgoingVideo(this.conversationOid);
            this.NotifyOnUiThread("IsOutgoingVideoEnabled");
        }

        private void OnSendDtmf(DtmfTone tone)
        {
            // Tones are sent only in a conversation with an active call.
            if (this.conversationOid != 0 && IsActive(this.callVisualState))
            {
                this.callService.SendDtmfTone(tone, this.conversationOid);
            }
        }

        private void OnCallStateChanged(uint oid, CallState callState)
        {
            // States from a conversation that is no longer followed are dropped.
            if (oid == this.conversationOid)
            {
                this.ApplyCallVisualState(ToCallVisualState(callState));
            }
        }

        /// <summary>
        /// Moves to the new visual state: sounds, idle detection, message vibration and the end of the call go with it.
        /// </summary>
        private void ApplyCallVisualState(CallVisualState newState)
        {
            CallVisualState oldState;
            // Only the compare-and-set is locked. Two threads bringing the same state cannot both
            // run the side effects below.
            lock (this.stateLock)
            {
                oldState = this.callVisualState;
                if (oldState == newState)
                {
                    // The same state again changes nothing and raises no notifications.
                    return;
                }

                this.callVisualState = newState;
            }

            // Every state but None and Disconnecting counts as active. A call therefore begins as
            // soon as it is starting or ringing, before it connects.
            if (!IsActive(oldState) && IsActive(newState))
            {
                this.OnCallBegun();
            }

            if (IsRinging(newState))
            {
                this.PlayRingtone();
            }
            else if (this.isRingtonePlaying || (this.isOutgoingRingbackPlaying && !IsStarting(newState)))
            {
                this.StopSound();
            }

            // Runs once per call. Disconnecting followed by None does not end it again, because
            // neither state is active.
            if (IsActive(oldState) && !IsActive(newState))
            {
                this.OnCallEnded();
            }

            this.UpdateCallTimer(oldState, newState);
            this.NotifyOnUiThread("CallVisualState");
            this.NotifyOnUiThread("CallStatusText");
            // Raised on the thread that brought the state, after the property notifications were
            // queued for the UI thread.
            this.CallVisualStateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts the call's timer when the call gets connected, and stops it when the call ends.
        /// </summary>
        private void UpdateCallTimer(CallVisualState oldState, CallVisualState newState)
        {
            // Connected means active but neither starting nor ringing, so OnHold counts. Starting
            // to AudioCall starts the timer, AudioCall to OnHold leaves it running, and OnHold to
            // Disconnecting stops it.
            var wasConnected = IsActive(oldState) && !IsStarting(oldState) && !IsRinging(oldState);
            var isConnected = IsActive(newState) && !IsStarting(newState) && !IsRinging(newState);
            if (!wasConnected && isConnected)
            {
                // Set on the calling thread before the timer is queued, so the first tick already
                // reads the new start time.
                this.callConnectedTime = DateTime.UtcNow;
                this.dispatcherService.InvokeOnUiThread(() =>
                {
                    // The timer and its Tick handler are made once and reused for later calls, so
                    // the handler is never added twice.
                    if (this.callTimer == null)
                    {
                        // A one-second period, so that the mm:ss text advances each second.
                        this.callTimer = this.dispatcherService.CreateDispacherTimer(TimeSpan.FromSeconds(1));
                        this.callTimer.Tick += (sender, e) => this.NotifyPropertyChanged("CallStatusText");
                    }

                    this.callTimer.Start();
                });
            }
            else if (wasConnected && !isConnected)
            {
                this.dispatcherService.InvokeOnUiThread(() =>
                {
                    if (this.callTimer != null)
                    {
                        this.callTimer.Stop();
                    }
                });
            }
        }

        private void OnCallBegun()
        {
            this.videoCallControllerService.SetLiveCallConversationOid(this.conversationOid);
            // Keeps the phone from going idle during the call. OnCallEnded turns idle detection
            // back on.
            this.phoneApplicationService.UserIdleDetectionMode = IdleDetectionMode.Disabled;

            // Any earlier observer is released before a new one starts for this conversation.
            this.StopMessageVibration();
            this.messageVibrationDisposable = this.chatMessageVibrationService.StartObserve(this.conversationOid);

            // Deactivating the app ends the call, and waits until it has ended (CommonAppOperations.GracefullyEndActiveCall).
            CommonAppOperations.IsReadyForDeactivation = false;
            // Cleared again in OnCallEnded, so deactivation does not try to end a call that is
            // over.
            CommonAppOperations.EndActiveCallAction = this.OnRejectCall;
            this.ObserveCallDisconnectAction(CommonAppOperations.ActiveCallEndedObserver);
        }

        private void OnCallEnded()
        {
            this.StopSound();
            this.StopMessageVibration();
            this.phoneApplicationService.UserIdleDetectionMode = IdleDetectionMode.Enabled;
            this.soundDisposable = this.soundPlaybackService.PlaySoundFromFile(this.conversationOid, NormalizedSound(LocationStrings.SOUND_CALL_ENDED));

            // Checked before the disconnect actions run and before EndActiveCallAction is cleared,
            // while conversationOid still names the failed call.
            this.CheckFailedCall(this.conversationOid);
            CommonAppOperations.EndActiveCallAction = null;

            List<Action> actions;
            lock (this.callDisconnectActions)
            {
                // A copy, so that actions may add or remove actions while they run, and the lock
                // is not held during the calls.
                actions = new List<Action>(this.callDisconnectActions);
            }

            foreach (var action in actions)
            {
                action();
            }

            this.NotifyOnUiThread("IsCallCapable");
        }

        private void OnLeaveReasonUpdated(uint oid)
        {
            // A leave reason from a conversation that is no longer followed is ignored.
            if (oid != this.conversationOid)
            {
                return;
            }

            var callState = this.callService.GetCallState(oid);
            if (callState == CallState.None || callState == CallState.NotInCall)
            {
                // A call refused at once (no credit, invalid number) may end without a state change of its own.
                this.ApplyCallVisualState(CallVisualState.None);
                this.CheckFailedCall(oid);
            }
        }

        /// <summary>
        /// Says why a call failed: for phone numbers through the fail-to-call action (offering the dial pad), else in a message.
        /// </summary>
        private void CheckFailedCall(uint oid)
        {
            // One report per call attempt. Conferences are never reported, and neither are calls
            // with no oid or an oid that is no longer followed.
            if (this.isFailureReported || this.isConferenceCall || oid == 0 || oid != this.conversationOid || !this.callService.IsFailedCall(oid))
            {
                return;
            }

            var message = GetFailureMessage(this.callService.GetLeaveReason(oid));
            if (this.isPhoneCall || this.IsPstnContact)
            {
                // Phone calls report through ReportFailure, so the dial pad can be offered with
                // the number.
                this.ReportFailure(message, this.dialledNumber ?? this.contactId);
            }
            else
            {
                // Set before the message is queued, so a second check for the same call does not
                // show it again.
                this.isFailureReported = true;
                this.dispatcherService.BeginInvoke(() => this.messageBoxService.Show(message));
            }
        }

        private void ReportFailure(string message, string number)
        {
            this.isFailureReported = true;

            // The dial pad offered shows the number after the account's country code.
            var countryCode = this.accountService.CountryInfo.FormattedDiallingPrefix;
            // The prefix is cut only from the start. With a prefix of "+44", "+442071234567"
            // becomes "2071234567". Other numbers are left as they are.
            if (!string.IsNullOrEmpty(countryCode) && number.StartsWith(countryCode))
            {
                number = number.Substring(countryCode.Length);
            }

            // The action is read once, so the one checked for null is the one invoked.
            var action = this.failToCallAction;
            if (action != null)
            {
                // Queued on the UI thread. The caller does not wait for the action or the message.
                this.dispatcherService.BeginInvoke(() => action(message, number));
            }
            else
            {
                this.dispatcherService.BeginInvoke(() => this.messageBoxService.Show(message));
            }
        }

        /// <summary>
        /// Any leave reason not listed gets the general connect failure.
        /// </summary>
        private static string GetFailureMessage(LeaveReason leaveReason)
        {
            switch (leaveReason)
            {
                case LeaveReason.InsufficientFunds:
                case LeaveReason.TransferInsufficientFunds:
                case LeaveReason.NoCyvotraOutSubscription:
                    return LocalizedStrings.CallFailedForNoCredit;
                case LeaveReason.CyvotraOutAccountBlocked:
                    return LocalizedStrings.CallFailedForBlockedAccount;
                case LeaveReason.PstnInvalidNumber:
                case LeaveReason.NumberUnavailable:
                    return LocalizedStrings.CallFailedForInvalidPhoneNumber;
                case LeaveReason.InternetConnectionLost:
                    return LocalizedStrings.CallFailedForNoNetwork;
                case LeaveReason.Busy:
                case LeaveReason.PstnBusy:
                    return LocalizedStrings.CallFailedForBusyLine;
                case LeaveReason.EmergencyCallDenied:
                    return LocalizedStrings.CallFailedForEmergencyNumber;
                default:
                    return LocalizedStrings.CallFailedToConnect;
            }
        }

        private void OnMuteStatusChanged(uint oid, bool isMuted)
        {
            // Only a change for the followed conversation raises a notification.
            if (oid == this.conversationOid && this.muted != isMuted)
            {
                this.muted = isMuted;
                this.NotifyOnUiThread("Muted");
            }
        }

        private void OnParticipantVoiceStatusChanged(ParticipantVoiceStatus voiceStatus)
        {
            // The ringback starts once per attempt, only while the call is starting, and only when
            // the far end rings or sends early media. It replaces the call-initiated sound.
            if ((voiceStatus == ParticipantVoiceStatus.Ringing || voiceStatus == ParticipantVoiceStatus.EarlyMedia) && IsStarting(this.callVisualState) && !this.isOutgoingRingbackPlaying)
            {
                this.StopSound();
                this.isOutgoingRingbackPlaying = true;
                this.soundDisposable = this.soundPlaybackService.PlaySoundFromFileInLoop(this.conversationOid, NormalizedSound(LocationStrings.SOUND_OUTGOING_CALL));
            }
        }

        private void OnConferenceCallUpgrade(uint newConversationOid)
        {
            // Kept before FollowConversation overwrites it, because the event reports the former
            // conversation.
            var formerOid = this.conversationOid;
            this.isConferenceCall = true;
            // Resubscribes to the conference's conversation, so later callbacks for the old oid
            // are dropped.
            this.FollowConversation(newConversationOid);
            this.videoCallControllerService.SetLiveCallConversationOid(newConversationOid);

            this.CallUpgradedToConference(this, new UpgradeToConferenceEventArgs(formerOid));

            var action = this.conferenceUpgradeAction;
            if (action != null)
            {
                action(this);
            }

            this.NotifyCallTargetNameChanged();
        }

        private void OnRendererCreated()
        {
            this.NotifyOnUiThread("VideoRenderer");
            var action = this.rendererCreatedAction;
            if (action != null)
            {
                // Run on the UI thread, where the renderer is attached to the page.
                this.dispatcherService.InvokeOnUiThread(action);
            }
        }

        private void OnCallCapabilityUpdated(CapabilityStatus capability)
        {
            this.NotifyOnUiThread("IsCallCapable");
            var action = this.updateCallCapabilityAction;
            if (action != null)
            {
                // Runs on the thread that reported the change, not on the UI thread.
                action();
            }
        }

        private void OnIsOutgoingVideoEnabledUpdated()
        {
            this.NotifyOnUiThread("IsOutgoingVideoEnabled");
        }

        private void OnVideoCapableChanged(bool isVideoCapable)
        {
            if (this.isRemotePartyCapableOfReceivingVideo != isVideoCapable)
            {
                this.isRemotePartyCapableOfReceivingVideo = isVideoCapable;
                this.NotifyOnUiThread("IsRemotePartyCapableOfReceivingVideo");
                // The application bar is updated after this returns, on the UI thread.
                this.dispatcherService.BeginInvoke(() => this.eventAggregator.Publish<UpdateApplicationBarEvent>());
            }
        }

        private void OnCameraUpdateOrientation(PageOrientation orientation)
        {
            this.videoCallControllerService.CameraUpdateOrientation(orientation);
        }

        private void NotifyCallTargetNameChanged()
        {
            this.NotifyOnUiThread("CallTargetDisplayName");
            var action = this.callTargetNameUpdateAction;
            if (action != null)
            {
                this.dispatcherService.InvokeOnUiThread(action);
            }
        }

        /// <summary>
        /// Plays the ringtone in a loop on the loudspeaker, for a call ringing for me.
        /// </summary>
        private void PlayRingtone()
        {
            // A second start while ringing would record the speaker forced on here as the earlier
            // choice, and the handset would then never come back.
            if (this.isRingtonePlaying)
            {
                return;
            }

            this.StopSound();
            this.isRingtonePlaying = true;
            // Recorded before the speaker is forced on, so StopSound can restore the earlier
            // choice.
            this.isSpeakerSelectedBeforeRingtone = this.skyLibService.IsSpeakerSelected;
            this.skyLibService.SelectSpeaker();
            this.soundDisposable = this.soundPlaybackService.PlaySoundFromFileInLoop(this.conversationOid, NormalizedSound(LocationStrings.SOUND_INCOMING_CALL));
        }

        private void StopSound()
        {
            // The field is cleared before Dispose, so a second StopSound finds nothing to release.
            var sound = this.soundDisposable;
            this.soundDisposable = null;
            if (sound != null)
            {
                sound.Dispose();
            }

            // The ringback flag is always cleared. The handset comes back only when a ringtone was
            // playing and the speaker had been off before it.
            this.isOutgoingRingbackPlaying = false;
            if (this.isRingtonePlaying)
            {
                this.isRingtonePlaying = false;
                if (!this.isSpeakerSelectedBeforeRingtone)
                {
                    this.skyLibService.SelectHandset();
                }
            }
        }

        private void StopMessageVibration()
        {
            var vibration = this.messageVibrationDisposable;
            this.messageVibrationDisposable = null;
            if (vibration != null)
            {
                vibration.Dispose();
            }
        }

        private void NotifyOnUiThread(string propertyName)
        {
            // All property notifications are raised on the UI thread, whichever thread changed the
            // value.
            this.dispatcherService.InvokeOnUiThread(() => this.NotifyPropertyChanged(propertyName));
        }

        #endregion
    }
}
