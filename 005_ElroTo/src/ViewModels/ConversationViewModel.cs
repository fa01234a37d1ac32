/*
 * Backs a conversation page for one contact or a conference. It lazily builds a conversation view
 * model and a call view model from factories, tracks which pivot (chats, audio call grid or call)
 * is selected, and exposes commands for gestures, the video settings popup, camera switching and
 * the in-call dial pad. The constructor subscribes to the contact's availability and display name,
 * keeping both subscriptions in a composite that Dispose releases, then picks a default pivot,
 * which already creates both child view models. The page must call OnNavigatedTo and
 * OnNavigatedFrom so that call pivot toggles are followed only while it is shown. Many UI changes
 * are announced to other components through the event aggregator rather than by direct calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Common.Events;
using Cyvotra.Resources;
using Cyvotra.Services.Interfaces;
using Cyvotra.ViewModels.Factories;
using GestureEventArgs = System.Windows.Input.GestureEventArgs;

namespace Cyvotra.ViewModels
{
    using Cyvotra.Services;

    public sealed class ConversationViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Gates Dispose so that the subscriptions collected in disposables are released only when
        /// the guard reports it may dispose.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ConversationViewModel");
        /// <summary>
        /// Holds the availability and display name subscriptions made in the constructor; disposing
        /// it ends both callbacks.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// Created on first read of Conversation; never assigned anywhere else.
        /// </summary>
        private ConversationViewModelBase conversationViewModel;
        /// <summary>
        /// Created on first read of Call, which also registers OnFailToCall on it at that moment.
        /// </summary>
        private CallViewModel callViewModel;

        private readonly ICallViewModelFactory callViewModelFactory;

        private readonly IContactsService contactsService;
        private readonly IEventAggregator eventAggregator;
        private readonly IPhotoCameraService photoCameraService;
        private readonly IMessageBoxService messageBoxService;
        private readonly IConversationFactory conversationFactory;
        private readonly INavigationService navigationService;
        private readonly IStateManager stateManager;

        /// <summary>
        /// Not null-checked; ContactRealName tolerates null or empty, but the services receive it
        /// as given.
        /// </summary>
        private readonly string contactId;
        private readonly uint conversationOid;
        private readonly bool isConferenceCall;

        private Visibility videoSettingsVisibility = Visibility.Collapsed;
        private Visibility dialPadVisibility = Visibility.Collapsed;
        private Visibility audioCallGridVisibility = Visibility.Collapsed;
        private Visibility chatControlVisibility = Visibility.Collapsed;

        private ICommand openInCallVideoSettingsCommand;
        private ICommand manipulationStartedCommand;
        private ICommand manipulationCompletedCommand;
        private ICommand toastTapCommand;
        private ICommand switchCameraCommand;
        private ICommand toggleOutgoingVideoCommand;
        private ICommand hideCallVideoSettingsPopupCommand;
        private bool isInCallDialPadButtonChecked;

        /// <summary>
        /// Last availability reported by the contacts service; PendingAuthorizationChanged compares
        /// incoming values against it, so it must only be updated after that comparison.
        /// </summary>
        private Availability availability;
        private ConversationPivotKind selectedPivot;
        /// <summary>
        /// Snapshot taken when a swipe starts, so OnManipulationCompleted can tell whether the
        /// swipe changed the pivot.
        /// </summary>
        private ConversationPivotKind selectedPivotAtStartOfManipulation;
        /// <summary>
        /// Callback set by SubscribeContactAuthorizationChanged and cleared by OnNavigatedFrom; run
        /// on the UI thread when availability moves into or out of PendingAuthorization.
        /// </summary>
        private Action pendingAuthorizationChangedAction;

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns no services; any member that reaches the services or the child view models would
        /// find them null on an instance built this way.
        /// </summary>
        public ConversationViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// The services are required and checked for null; contactId is stored as given. The whole
        /// setup must come before SetDefaultPivot, because choosing the pivot reads Call,
        /// Conversation and the contacts service.
        /// </summary>
        public ConversationViewModel(
            string contactId,
            uint conversationOid,
            bool isConferenceCall,
            IContactsService contactsService,
            IEventAggregator eventAggregator,
            ICallViewModelFactory callViewModelFactory,
            IPhotoCameraService photoCameraService,
            IStateManager stateManager,
            IConversationFactory conversationFactory,
            IMessageBoxService messageBoxService,
            INavigationService navigationService)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(eventAggregator, "eventAggregator");
            VerifyArgument.IsNotNull(callViewModelFactory, "callViewModelFactory");
            VerifyArgument.IsNotNull(photoCameraService, "photoCameraService");
            VerifyArgument.IsNotNull(stateManager, "stateManager");
            VerifyArgument.IsNotNull(conversationFactory, "conversationFactory");
            VerifyArgument.IsNotNull(messageBoxService, "messageBoxService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");

            this.contactId = contactId;
            this.contactsService = contactsService;
            this.eventAggregator = eventAggregator;
            this.callViewModelFactory = callViewModelFactory;
            this.isConferenceCall = isConferenceCall;
            this.photoCameraService = photoCameraService;
            this.stateManager = stateManager;
            this.conversationFactory = conversationFactory;
            this.messageBoxService = messageBoxService;
            this.navigationService = navigationService;

            this.conversationOid = conversationOid;

            this.disposables.Add(
                this.contactsService.GetAvailabilityAsync(
                    contactId,
                    (availability) =>
                    {
                        // Must run before the field is overwritten, because the check compares the
                        // stored value with the new one.
                        if (this.PendingAuthorizationChanged(availability))
                        {
                            this.NotifyAuthorizationChangedSubscriber();
                        }

                        this.availability = availability;
                        // The Availability property maps the stored enum to a localized string, so
                        // bindings re-read it here.
                        this.NotifyPropertyChanged("Availability");
                    }));

            // The name value passed in is ignored; the notification makes ContactRealName-based
            // bindings re-query the contacts service.
            this.disposables.Add(
                this.contactsService.GetDisplayNameAsync(
                    this.contactId,
                    (_) =>
                    {
                        // Raises a property name that this class does not declare; only a binding
                        // listening for that exact name will react.
                        this.NotifyPropertyChanged("UppercaseRealName");
                    }));

            // Runs last so every dependency is in place; it reads Call and Conversation, so both
            // child view models exist once construction finishes.
            this.SetDefaultPivot();
        }

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty handler so OnCallPivotToggled can invoke it without a null check;
        /// -= in this class only ever removes named handlers, so the empty one stays.
        /// </summary>
        public event EventHandler<CallPivotToggledEventArgs> CallPivotToggled = (_, __) => { };

        #endregion

        #region Properties

        public ConversationViewModelBase Conversation
        {
            // Created lazily from conversationOid, contactId and whether the contacts service is
            // the native one; later reads return the same instance.
            get
            {
                if (this.conversationViewModel == null)
                {
                    this.conversationViewModel =
                        this.conversationFactory.CreateViewModel(
                            this.conversationOid,
                            this.contactId,
                            this.IsNativeContact);
                }

                return this.conversationViewModel;
            }
        }

        public CallViewModel Call
        {
            // A conference call is built from the conversation id alone; a one-to-one call also
            // gets the contact id and the native-contact flag.
            get
            {
                if (this.callViewModel == null)
                {
                    this.callViewModel = this.isConferenceCall
                                             ? this.callViewModelFactory.CreateViewModel(this.conversationOid)
                                             : this.callViewModelFactory.CreateViewModel(
                                                 this.conversationOid, this.contactId, this.IsNativeContact);

                    // Registered once, when the instance is created, so call failures reach
                    // OnFailToCall for the lifetime of this view model.
                    this.callViewModel.RegisterFailToCallAction(this.OnFailToCall);
                }

                return this.callViewModel;
            }
        }

        public IProfileViewModel ProfileViewModel
        {
            get
            {
                // The cast requires Conversation to be a OneToOneConversationViewModel at run
                // time.
                return ((OneToOneConversationViewModel)this.Conversation).ProfileViewModel;
            }
        }

        public IConversationMessagesViewModel MessagesViewModel
        {
            get
            {
                return ((OneToOneConversationViewModel)this.Conversation).MessagesViewModel;
            }
        }

        /// <summary>
        /// Each command below is created on first read and cached, so bindings always receive the
        /// same ICommand instance.
        /// </summary>
        public ICommand OpenInCallVideoSettings
        {
            get
            {
                if (this.openInCallVideoSettingsCommand == null)
                {
                    this.openInCallVideoSettingsCommand = new RelayCommand<GestureEventArgs>(this.OnOpenInCallVideoSettings);
                }

                return this.openInCallVideoSettingsCommand;
            }
        }

        public ICommand ManipulationStarted
        {
            get
            {
                if (this.manipulationStartedCommand == null)
                {
                    this.manipulationStartedCommand = new RelayCommand(this.OnManipulationStarted);
                }

                return this.manipulationStartedCommand;
            }
        }

        public ICommand ManipulationCompleted
        {
            get
            {
                if (this.manipulationCompletedCommand == null)
                {
                    // Takes the horizontal translation of the finished swipe;
                    // OnManipulationCompleted turns its sign into a swipe direction.
                    this.manipulationCompletedCommand = new RelayCommand<double>(this.OnManipulationCompleted);
                }

                return this.manipulationCompletedCommand;
            }
        }

        public ICommand ToastTap
        {
            get
            {
                if (this.toastTapCommand == null)
                {
                    this.toastTapCommand = new RelayCommand(this.OnToastTap);
                }

                return this.toastTapCommand;
            }
        }

        public ICommand SwitchCamera
        {
            get
            {
                if (this.switchCameraCommand == null)
                {
                    this.switchCameraCommand = new RelayCommand<GestureEventArgs>(this.OnSwitchCamera);
                }

                return this.switchCameraCommand;
            }
        }

        public ICommand HideCallVideoSettingsPopup
        {
            get
            {
                if (this.hideCallVideoSettingsPopupCommand == null)
                {
                    this.hideCallVideoSettingsPopupCommand = new RelayCommand<GestureEventArgs>(this.OnHideCallVideoSettingsPopup);
                }

                return this.hideCallVideoSettingsPopupCommand;
            }
        }

        public ICommand ToggleOutgoingVideo
        {
            get
            {
                if (this.toggleOutgoingVideoCommand == null)
                {
                    this.toggleOutgoingVideoCommand = new RelayCommand<GestureEventArgs>(this.OnToggleOutgoingVideo);
                }

                return this.toggleOutgoingVideoCommand;
            }
        }

        /// <summary>
        /// Each visibility setter below raises PropertyChanged only when the value really changes,
        /// so repeated assignments cost nothing.
        /// </summary>
        public Visibility ChatControlVisibility
        {
            get
            {
                return this.chatControlVisibility;
            }

            set
            {
                if (this.chatControlVisibility != value)
                {
                    this.chatControlVisibility = value;
                    this.NotifyPropertyChanged("ChatControlVisibility");
                }
            }
        }

        public Visibility VideoSettingsPopupVisibility
        {
            get
            {
                return this.videoSettingsVisibility;
            }

            set
            {
                if (this.videoSettingsVisibility != value)
                {
                    this.videoSettingsVisibility = value;
                    this.NotifyPropertyChanged("VideoSettingsPopupVisibility");
                }
            }
        }

        public Visibility DialPadVisibility
        {
            get
            {
                return this.dialPadVisibility;
            }

            set
            {
                if (this.dialPadVisibility != value)
                {
                    this.dialPadVisibility = value;
                    this.NotifyPropertyChanged("DialPadVisibility");
                }
            }
        }

        public Visibility AudioCallGridVisibility
        {
            get
            {
                return this.audioCallGridVisibility;
            }

            set
            {
                if (this.audioCallGridVisibility != value)
                {
                    this.audioCallGridVisibility = value;
                    NotifyPropertyChanged("AudioCallGridVisibility");
                }
            }
        }

        /// <summary>
        /// This and the following call-related flags read through Call, so the first read creates
        /// the call view model.
        /// </summary>
        public bool IsUnknownContact
        {
            get
            {
                return this.Call.IsUnknownContact;
            }
        }

        public bool IsPstnContact
        {
            get
            {
                return this.Call.IsPstnContact;
            }
        }

        public bool IsNativeContact
        {
            get
            {
                // Decided by the runtime type of the injected contacts service, not by anything
                // about the contact itself.
                return this.contactsService is INativeContactsService;
            }
        }

        public bool IsRemotePartyCapableOfReceivingVideo
        {
            get
            {
                return this.Call.IsRemotePartyCapableOfReceivingVideo;
            }
        }

        public Visibility CyvotraToCyvotraVisibility
        {
            get
            {
                return this.Call.CyvotraToCyvotraVisibility;
            }
        }

        public bool IsUndisclosedPSTN
        {
            get
            {
                return this.Call.IsUndisclosedPSTN;
            }
        }

        public bool IsOutgoingVideoEnabled
        {
            get
            {
                return this.Call.IsOutgoingVideoEnabled;
            }
        }

        /// <summary>
        /// Setting this also drives DialPadVisibility through OnIsInCallDialPadButtonCheckedChanged
        /// before the change is announced; OnBackKeyPress clears it to close the dial pad.
        /// </summary>
        public bool IsInCallDialPadButtonChecked
        {
            get
            {
                return this.isInCallDialPadButtonChecked;
            }

            set
            {
                if (this.isInCallDialPadButtonChecked != value)
                {
                    this.isInCallDialPadButtonChecked = value;
                    OnIsInCallDialPadButtonCheckedChanged();
                    NotifyPropertyChanged("IsInCallDialPadButtonChecked");
                }
            }
        }

        public string ContactId
        {
            get
            {
                return this.contactId;
            }
        }

        public uint ConversationOid
        {
            get
            {
                return this.conversationOid;
            }
        }

        public bool IsIncomingContactRequest
        {
            // The contact is not yet a buddy and is waiting for this user to authorize them.
            get
            {
                return !this.contactsService.IsBuddy(this.contactId) && this.contactsService.IsWaitingForAuthorizationByMe(this.contactId);
            }
        }

        public bool IsOutgoingContactRequest
        {
            // The contact is already a buddy but still waiting for the other side to authorize.
            get
            {
                return this.contactsService.IsBuddy(this.contactId) && this.contactsService.IsWaitingForAuthorizationByOther(this.contactId);
            }
        }

        /// <summary>
        /// Exposes the pivot as its integer enum value for index-based bindings; writes go through
        /// SelectedPivot, so None is ignored here too.
        /// </summary>
        public int SelectedPivotIndex
        {
            get
            {
                return (int)this.selectedPivot;
            }

            set
            {
                this.SelectedPivot = (ConversationPivotKind)value;
            }
        }

        public ConversationPivotKind SelectedPivot
        {
            get
            {
                return this.selectedPivot;
            }

            // None is rejected outright, leaving the current pivot and
            // PivotPriorToSelectingCallPivot unchanged.
            set
            {
                if (value == ConversationPivotKind.None)
                {
                    return;
                }

                // Captured before the switch changes the field, so notification fires only on a
                // real transition.
                var shouldNotify = this.selectedPivot != value;

                // Remembers the pivot to return to when the call pivot later goes away. Example:
                // Chats then Call stores Chats; a later toggle with IsAvailable false in
                // ConversationViewModel_CallPivotToggled restores Chats.
                if (value == ConversationPivotKind.Call && this.selectedPivot != ConversationPivotKind.Call)
                {
                    this.PivotPriorToSelectingCallPivot = this.selectedPivot;
                }
                
                switch (value)
                {
                    // Chats lets the messages view mark messages as read and collapses the profile
                    // image.
                    case ConversationPivotKind.Chats:
                        this.selectedPivot = value;
                        this.SetPivotAttributes(true, Visibility.Collapsed);
                        break;
                    // The audio call grid stops marking messages as read and shows the profile
                    // image.
                    case ConversationPivotKind.AudioCallGrid:
                        this.selectedPivot = value;
                        this.SetPivotAttributes(false, Visibility.Visible);
                        break;
                    // The call pivot stops marking messages as read and collapses the profile
                    // image.
                    case ConversationPivotKind.Call:
                        this.selectedPivot = value;
                        this.SetPivotAttributes(false, Visibility.Collapsed);
                        break;
                }

                // Both names are raised because SelectedPivotIndex is derived from the same field.
                if (shouldNotify)
                {
                    this.NotifyPropertyChanged("SelectedPivot");
                    this.NotifyPropertyChanged("SelectedPivotIndex");
                }
            }
        }

        /// <summary>
        /// Seeded by SetDefaultPivot and updated by the SelectedPivot setter whenever Call is
        /// entered from another pivot.
        /// </summary>
        public ConversationPivotKind PivotPriorToSelectingCallPivot { get; private set; }

        public string ContactRealName
        {
            get
            {
                // An id whose lowercase form starts with the undisclosed-PSTN prefix shows the
                // localized unknown-number text instead of any name lookup.
                if (!string.IsNullOrEmpty(this.contactId) && this.contactId.ToLower().StartsWith(Constants.ContactUndisclosedPstn))
                {
                    return LocalizedStrings.UnknownNumber;
                }

                // Non-PSTN contacts use the ordinary display name; PSTN contacts use the service's
                // separate PSTN display name.
                if (this.contactsService.GetContactType(this.contactId) != ContactType.Pstn)
                {
                    return this.contactsService.GetDisplayName(this.contactId);
                }

                return this.contactsService.GetDisplayNameForPstnContact(this.contactId);
            }
        }

        public string Availability
        {
            get
            {
                // Maps the last reported availability to a localized label; Empty and any value
                // not listed give an empty string.
                switch (this.availability)
                {
                    case Services.Interfaces.Availability.Online:
                        return LocalizedStrings.ContactsProfilePageAvailabilityOnline;
                    case Services.Interfaces.Availability.Away:
                        return LocalizedStrings.ContactsProfilePageAvailabilityAway;
                    case Services.Interfaces.Availability.DoNotDisturb:
                        return LocalizedStrings.ContactsProfilePageAvailabilityDoNotDisturb;
                    case Services.Interfaces.Availability.Offline:
                        return LocalizedStrings.ContactsProfilePageAvailabilityOffline;
                    case Services.Interfaces.Availability.Empty:
                        return string.Empty;
                    case Services.Interfaces.Availability.PendingAuthorization:
                        return LocalizedStrings.ContactsProfilePagePendingContactRequest;
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsAddParticipantsButtonEnabled
        {
            get
            {
                // Counts all existing contacts first as a cheap early exit before checking each
                // one's type.
                var contacts = this.contactsService.GetExistingContacts(ContactListType.All);
                
                // Disable 'Add participants' button if there are no contacts
                if (contacts.Count <= 1)
                {
                    return false;
                }

                // ... or if there is only one CyvotraContact 
                var cyvotraContactsCount = 0;
                // Enables the button only when at least two non-PSTN contacts exist, returning as
                // soon as the second is found. Example: three contacts of which two are PSTN gives
                // one non-PSTN contact and so false.
                foreach (var c in contacts)
                {
                    if (!this.contactsService.IsPstnContact(c))
                    {
                        cyvotraContactsCount++;

                        if (cyvotraContactsCount > 1)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts following call pivot toggles; both navigation arguments are ignored.
        /// </summary>
        public void OnNavigatedTo(NavigationMode navigationMode, IDictionary<string, string> queryString)
        {
            this.SubscribeToEvents();
            this.stateManager.GoToState<ConversationState>(ConversationState.NavigatedTo);
        }

        /// <summary>
        /// Stops following pivot toggles, closes the dial pad, stops message subscriptions and
        /// drops the authorization callback so a later availability change does not run it for a
        /// page no longer shown.
        /// </summary>
        public void OnNavigatedFrom()
        {
            this.UnsubscribeFromEvents();
            this.stateManager.GoToState<ConversationState>(ConversationState.NavigatedFrom);
            this.DialPadVisibility = Visibility.Collapsed;
            this.MessagesViewModel.StopSubscribingToMessages();
            this.pendingAuthorizationChangedAction = null;
        }

        /// <summary>
        /// Returns true when the key was consumed. An open video popup takes priority over
        /// rejecting a rejectable call; the call grid and dial pad are then handled independently,
        /// so one press can close several of them.
        /// </summary>
        public bool OnBackKeyPress()
        {
            var handled = false;
            if (this.VideoSettingsPopupVisibility == Visibility.Visible)
            {
                handled = true;
                this.VideoSettingsPopupVisibility = Visibility.Collapsed;
                // Other components are told that the popup visibility changed so they can match
                // it.
                this.eventAggregator.GetEvent<ToggleVideoPopupVisibilityEvent>().Publish();
            }
            else if (this.Call.RejectCall.CanExecute(null))
            {
                handled = true;
                this.Call.RejectCall.Execute(null);
            }

            if (this.AudioCallGridVisibility == Visibility.Visible)
            {
                handled = true;
                // Hides the call grid and shows the native application bar again in one chained
                // publish.
                this.eventAggregator.Publish<ToggleCallGridEvent, bool>(false)
                    .Publish<ToggleNativeApplicationBarEvent, bool>(true); // show app bar
            }

            if (this.DialPadVisibility == Visibility.Visible)
            {
                handled = true;
                this.IsInCallDialPadButtonChecked = false;
            }

            return handled;
        }

        public void OrientationChanged(PageOrientation orientation)
        {
            // Translates the page orientation into the matching conversation state before handing
            // it to the state manager.
            this.stateManager.GoToState<ConversationState>(this.GetStateManagerOrientationFromPageOrientation(orientation));
        }

        public void ShowPivotHeader()
        {
            this.stateManager.GoToState<ConversationState>(ConversationState.PivotHeaderVisible);
        }

        public void HidePivotHeader()
        {
            this.stateManager.GoToState<ConversationState>(ConversationState.PivotHeaderHidden);
        }

        /// <summary>
        /// Stores a single callback; a later call replaces the earlier one rather than adding to
        /// it.
        /// </summary>
        public void SubscribeContactAuthorizationChanged(Action authorizationChangedAction)
        {
            this.pendingAuthorizationChangedAction = authorizationChangedAction;
        }

        /// <summary>
        /// Raises CallPivotToggled; while the page is shown, ConversationViewModel_CallPivotToggled
        /// reacts by switching to or from the call pivot.
        /// </summary>
        public void OnCallPivotToggled(bool isAvailable)
        {
            this.CallPivotToggled(this, new CallPivotToggledEventArgs(isAvailable));
        }

        public void Dispose()
        {
            // Only the guard decides whether disposal proceeds; nothing else is released here.
            if (this.disposeGuard.CanDispose)
            {
                this.disposables.Dispose();
            }
        }

        #endregion

        #region Methods

        private void SubscribeToEvents()
        {
            this.CallPivotToggled += this.ConversationViewModel_CallPivotToggled;
        }

        private void UnsubscribeFromEvents()
        {
            this.CallPivotToggled -= this.ConversationViewModel_CallPivotToggled;
        }

        /// <summary>
        /// Messages are only switched between read and unread while there is no pending contact
        /// request in either direction; the profile image state is always applied.
        /// </summary>
        private void SetPivotAttributes(bool shouldSetMessagesToRead, Visibility visibility)
        {
            if (!this.IsIncomingContactRequest && !this.IsOutgoingContactRequest)
            {
                this.MessagesViewModel.ShouldSetMessagesToRead = shouldSetMessagesToRead;
            }

            this.ProfileViewModel.ProfileImageCollapsedState = visibility;
        }

        /// <summary>
        /// True only when the availability moves into or out of PendingAuthorization. Example:
        /// PendingAuthorization to Online gives true, Online to Away gives false,
        /// PendingAuthorization to PendingAuthorization gives false.
        /// </summary>
        private bool PendingAuthorizationChanged(Availability newAvailability)
        {
            if (this.availability == Services.Interfaces.Availability.PendingAuthorization || newAvailability == Services.Interfaces.Availability.PendingAuthorization)
            {
                if (this.availability != newAvailability)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the callback before queuing work and again on the UI thread, because
        /// OnNavigatedFrom can clear it in between; the local copy ensures the field is read once
        /// at run time.
        /// </summary>
        private void NotifyAuthorizationChangedSubscriber()
        {
            if (this.pendingAuthorizationChangedAction != null)
            {
                DispatcherHelper.InvokeOnUiThread(
                    () =>
                    {
                        var action = this.pendingAuthorizationChangedAction;
                        if (action != null)
                        {
                            action();
                        }
                    });
            }
        }

        private ConversationState GetStateManagerOrientationFromPageOrientation(PageOrientation orientation)
        {
            switch (orientation)
            {
                case PageOrientation.LandscapeLeft:
                    return ConversationState.OrientationLandscapeLeft;
                // The generic Landscape value is treated as landscape right; portrait and any
                // other value map to portrait.
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeRight:
                    return ConversationState.OrientationLandscapeRight;
                default:
                    return ConversationState.OrientationPortrait;
            }
        }

        /// <summary>
        /// Shows the error with OK and Cancel. OK hides the app bar and navigates to the dial pad
        /// with the failed number filled in; Cancel shows the app bar again.
        /// </summary>
        private void OnFailToCall(string errorMessage, string number)
        {
            var result = this.messageBoxService.Show(errorMessage, MessageBoxButton.OKCancel);

            if (result == MessageBoxResult.OK)
            {
                this.eventAggregator.Publish<ToggleNativeApplicationBarEvent, bool>(false); // hide app bar
                this.navigationService.Navigate(
                    LocationStrings.VIEW_DIALPAD,
                    LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_NUMBER,
                    number);
            }
            else
            {
                this.eventAggregator.Publish<ToggleNativeApplicationBarEvent, bool>(true);
            }
        }

        /// <summary>
        /// Marks the gesture handled so it does not reach other controls. With both a primary and a
        /// front camera the popup toggles, but only on the call pivot; elsewhere it is forced
        /// closed. Without both cameras there is nothing to choose, so outgoing video is toggled
        /// directly.
        /// </summary>
        private void OnOpenInCallVideoSettings(GestureEventArgs e)
        {
            e.Handled = true;

            if (Camera.IsCameraTypeSupported(CameraType.Primary) && Camera.IsCameraTypeSupported(CameraType.FrontFacing))
            {
                if (this.SelectedPivot == ConversationPivotKind.Call)
                {
                    this.VideoSettingsPopupVisibility = this.VideoSettingsPopupVisibility == Visibility.Collapsed
                                        ? Visibility.Visible
                                        : Visibility.Collapsed;
                }
                else
                {
                    this.VideoSettingsPopupVisibility = Visibility.Collapsed;
                }

                // Keeps the outgoing video button in sync with the call's current state whenever
                // the popup is shown or hidden.
                this.eventAggregator.Publish<UpdateOutgoingVideoButtonEvent, bool>(this.IsOutgoingVideoEnabled);
            }
            else
            {
                this.Call.ToggleOutgoingVideo.Execute(null);
            }
        }

        private void OnManipulationStarted()
        {
            this.selectedPivotAtStartOfManipulation = this.SelectedPivot;
        }

        /// <summary>
        /// Plays the slide animation only when a swipe ends on the audio call grid after starting
        /// on another pivot. A translation of zero or less counts as a left swipe, anything above
        /// zero as right.
        /// </summary>
        private void OnManipulationCompleted(double translationX)
        {
            if (this.SelectedPivot == ConversationPivotKind.AudioCallGrid && this.SelectedPivot != this.selectedPivotAtStartOfManipulation)
            {
                var direction = translationX <= 0 ? SwipeDirection.Left : SwipeDirection.Right;
                this.eventAggregator.GetEvent<SecondaryTextSlideAnimationEvent>().Publish(direction);
            }
        }

        /// <summary>
        /// Tapping a toast brings the user to the chats pivot.
        /// </summary>
        private void OnToastTap()
        {
            this.SelectedPivot = ConversationPivotKind.Chats;
        }

        /// <summary>
        /// Closes the popup, tells listeners it changed and refreshes the outgoing video button
        /// from the call.
        /// </summary>
        private void OnHideCallVideoSettingsPopup(GestureEventArgs e)
        {
            e.Handled = true;
            this.VideoSettingsPopupVisibility = Visibility.Collapsed;
            this.eventAggregator.Publish<ToggleVideoPopupVisibilityEvent>()
                .Publish<UpdateOutgoingVideoButtonEvent, bool>(this.Call.IsOutgoingVideoEnabled);
        }

        /// <summary>
        /// The switch is published only when both cameras exist; the popup is closed and the button
        /// refreshed either way.
        /// </summary>
        private void OnSwitchCamera(GestureEventArgs e)
        {
            e.Handled = true;

            if (this.photoCameraService.IsCameraTypeSupported(CameraType.Primary) && this.photoCameraService.IsCameraTypeSupported(CameraType.FrontFacing))
            {
                this.eventAggregator.GetEvent<SwitchCameraEvent>().Publish();
            }

            this.VideoSettingsPopupVisibility = Visibility.Collapsed;
            this.eventAggregator.Publish<ToggleVideoPopupVisibilityEvent>()
                .Publish<UpdateOutgoingVideoButtonEvent, bool>(this.Call.IsOutgoingVideoEnabled);
        }

        /// <summary>
        /// Toggles video first, so the button update published afterwards reflects the new state.
        /// </summary>
        private void OnToggleOutgoingVideo(GestureEventArgs e)
        {
            e.Handled = true;
            this.Call.ToggleOutgoingVideo.Execute(null);
            this.VideoSettingsPopupVisibility = Visibility.Collapsed;
            this.eventAggregator.Publish<ToggleVideoPopupVisibilityEvent>()
                .Publish<UpdateOutgoingVideoButtonEvent, bool>(this.Call.IsOutgoingVideoEnabled);
        }

        private void OnIsInCallDialPadButtonCheckedChanged()
        {
            this.DialPadVisibility = this.isInCallDialPadButtonChecked ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Adds a one-shot handler that moves to the call pivot on the next toggle that reports the
        /// call as available.
        /// </summary>
        private void OnIncomingCall()
        {
            this.CallPivotToggled += this.IncomingCall_CallPivotToggled;
        }

        private void ConversationViewModel_CallPivotToggled(object sender, CallPivotToggledEventArgs e)
        {
            // While a contact request is pending in either direction the pivot is left alone.
            // Otherwise an available call selects the call pivot, and an unavailable one returns
            // to the pivot remembered before the call.
            if (!this.IsIncomingContactRequest && !this.IsOutgoingContactRequest)
            {
                if (e.IsAvailable)
                {
                  this.SelectedPivot = ConversationPivotKind.Call;
                }
                else
                {
                    this.SelectedPivot = this.PivotPriorToSelectingCallPivot;
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself only on an available toggle, so unavailable toggles leave it waiting
        /// for the next one.
        /// </summary>
        private void IncomingCall_CallPivotToggled(object sender, CallPivotToggledEventArgs e)
        {
            if (e.IsAvailable)
            {
                this.CallPivotToggled -= this.IncomingCall_CallPivotToggled;
                this.SelectedPivot = ConversationPivotKind.Call;
            }
        }
        
        /// <summary>
        /// PSTN, native, unknown or request-pending contacts start on the audio call grid; all
        /// others start on chats. The prior pivot is set explicitly because the setter records it
        /// only when entering the call pivot.
        /// </summary>
        private void SetDefaultPivot()
        {
            if (this.IsPstnContact || this.IsNativeContact || this.IsIncomingContactRequest || this.IsOutgoingContactRequest || this.IsUnknownContact)
            {
                this.SelectedPivot = ConversationPivotKind.AudioCallGrid;
                this.PivotPriorToSelectingCallPivot = ConversationPivotKind.AudioCallGrid;
            }
            else
            {
                this.SelectedPivot = ConversationPivotKind.Chats;
                this.PivotPriorToSelectingCallPivot = ConversationPivotKind.Chats;
            }
        }

        #endregion
    }
}
