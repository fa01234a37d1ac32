namespace Cyvotra.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Services.Events;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Settings;

    /// <summary>
    /// The view model for the home screen page.
    /// </summary>
    public sealed class HomePageViewModel : ViewModelBase, IDisposable
    {
        private readonly IAccountService accountService;
        private readonly ICallService callService;
        private readonly IContactsService contactsService;
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("HomePageViewModel");

        /// <summary>
        /// Each subscription made in the constructor registers its undo here, so Dispose detaches
        /// this view model from the services.
        /// </summary>
        private readonly DelegatingDisposable disposables = new DelegatingDisposable();

        private string availability;
        private ImageSource avatar;
        private readonly DispatcherTimer callTimer;
        private DateTime callStartTime;
        
        /// <summary>
        /// Starting with an empty handler lets onInCallChanged be invoked without a null check,
        /// even when nothing has subscribed.
        /// </summary>
        private EventHandler onInCallChanged = (_, __) => { };

        /// <summary>
        /// Event raised when the in-call state is changed
        /// </summary>
        public event EventHandler IsInCallChanged
        {
            add { onInCallChanged += value; }
            remove { onInCallChanged -= value; }
        }

        /// <summary>
        /// Initializes a new instance of the HomePageViewModel class
        /// </summary>
        /// <param name="accountService">IAccountService instance</param>
        /// <param name="callService">ICallService instance</param>
        /// <param name="skylibService">ISkyLibService instance</param>
        /// <param name="contactsService">IContactsService instance</param>
        public HomePageViewModel(IAccountService accountService, ICallService callService, ISkyLibService skylibService, IContactsService contactsService)
        {
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(callService, "callService");
            VerifyArgument.IsNotNull(skylibService, "skylibService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");

            this.accountService = accountService;
            this.contactsService = contactsService;
            this.accountService.AvatarImageChanged += this.AccountService_AvatarImageChanged;
            this.disposables.Add(() => this.accountService.AvatarImageChanged -= this.AccountService_AvatarImageChanged);

            this.callService = callService;
            this.callService.IsInCallChanged += this.OnIsInCallChanged;
            this.disposables.Add(() => this.callService.IsInCallChanged -= this.OnIsInCallChanged);

            this.callService.ParticipantListChanged += this.OnParticipantListChanged;
            this.disposables.Add(() => this.callService.ParticipantListChanged -= this.OnParticipantListChanged);

            // The current status is read once as the initial value, and later changes arrive
            // through NetworkStatusUpdatedAction. Setting the field directly raises no
            // PropertyChanged during construction.
            var networkStatus = skylibService.RetrieveAndSubscribeToNetworkStatus(this.NetworkStatusUpdatedAction);
            this.disposables.Add(networkStatus.Disposable);
            this.availability = NetworkStatusToString(networkStatus.ResultData);

            // Ticks once a second to refresh CallDuration. OnIsInCallChanged starts and stops it
            // on the UI thread.
            callTimer = new DispatcherTimer();
            callTimer.Interval = TimeSpan.FromSeconds(1);
            callTimer.Tick += new EventHandler(this.TimerTick);
        }

        /// <summary>
        /// Default constructor for Designer experiences. Do not remove.
        /// </summary>
        public HomePageViewModel() 
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Gets Duration of the active call
        /// </summary>
        public string CallDuration { get; private set; }

        /// <summary>
        /// Gets ConversationId of the conversation with in-progress call
        /// </summary>
        public uint OngoingConversationId { get; private set; }
        
        /// <summary>
        /// Indicates whether currently user is on a call
        /// </summary>
        public bool IsInCall { get; private set; }

        /// <summary>
        /// Gets skypename of the other participant in conversation
        /// </summary>
        public string OtherEndContactId
        {
            get 
            { 
                // Zero means no call has been seen since this view model was created, so the
                // service is never asked about conversation 0.
                if (this.OngoingConversationId == 0)
                {
                    return string.Empty;
                }

                return this.callService.FirstParticipantContactId(this.OngoingConversationId); 
            }
        }

        /// <summary>
        /// Gets whether the conversation with in-progress call if DIALOG or GROUP
        /// </summary>
        public bool IsDialog
        {
            get 
            { 
                if (this.OngoingConversationId == 0)
                {
                    return false;
                }

                return this.callService.IsDialog(this.OngoingConversationId); 
            }
        }

        /// <summary>
        /// Gets whether the conversation with in-progress call had been upgraded from DIALOG
        /// </summary>
        public bool IsConversationUpgradedFromOneToOne
        {
            get
            {
                if (this.OngoingConversationId == 0)
                {
                    return false;
                }

                return this.callService.IsConversationUpgradedfromOneToOne(this.OngoingConversationId);
            }
        }

        /// <summary>
        /// Gets conversation display name
        /// </summary>
        public string ConversationDisplayName
        {
            get
            {
                if (this.IsDialog)
                {
                    return this.contactsService.GetDisplayName(this.OtherEndContactId);
                }
                else
                {
                    // A group label is the creator's name plus the other participants. For
                    // example, a creator shown as "Name" with 4 participants in the call gives
                    // "Name + 3". With 1 participant it gives just "Name".
                    var fromUser = this.callService.GetGroupCallCreator(this.OngoingConversationId);
                    if (!string.IsNullOrEmpty(fromUser))
                    {
                        var label = this.contactsService.GetDisplayName(fromUser);
                        int totalParticipants = this.callService.GetNumberOfParticipantsInCall(this.OngoingConversationId);
                        if (totalParticipants > 1)
                        {
                            label = label + " + " + (totalParticipants - 1);
                        }

                        return label;
                    }
                    else
                    {
                        // Having no creator is taken to mean the call is over. Reading this
                        // property can therefore clear IsInCall and raise IsInCallChanged.
                        this.IsInCall = false;
                        this.onInCallChanged(this, new EventArgs());
                        return string.Empty;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the network availability
        /// </summary>
        public string Availability
        {
            get
            {
                return this.availability;
            }

            private set
            {
                if (this.availability != value)
                {
                    this.availability = value;
                    this.NotifyPropertyChanged("Availability");
                }
            }
        }

        /// <summary>
        /// Sets state to OFFLINE
        /// </summary>
        public void SetPresenceOffline()
        {
            this.accountService.SetAccountPresenceToOffline();
        }

        /// <summary>
        /// Sets state to ONLINE
        /// </summary>
        public void SetPresenceOnline()
        {
            this.accountService.SetAccountPresenceToOnline();
        }

        /// <summary>
        /// Gets Avatar of logged in user or the default image
        /// </summary>
        public ImageSource Avatar
        {
            get
            {
                return this.avatar ?? (this.avatar = this.accountService.GetAvatarOrDefaultImage());
            }

            private set
            {
                // A null value always raises the change, even when the field is already null. The
                // view then reads Avatar again, which reloads the image from the service.
                if (this.avatar != value || value == null)
                {
                    this.avatar = value;
                    this.NotifyPropertyChanged("Avatar");
                }
            }
        }

        /// <summary>
        /// Gets or sets StickyViewSetting HomeView
        /// </summary>
        public HomeView StickyViewSetting
        {
            get
            {
                return AppSettings.HomeStickyViewSetting;
            }

            set { AppSettings.HomeStickyViewSetting = value; }
        }

        /// <summary>
        /// Dispose pattern implmenetation
        /// </summary>
        public void Dispose()
        {
            if (this.disposeGuard.CanDispose)
            {
                this.disposables.Dispose();
            }
        }

        /// <summary>
        /// Notifies the view of the current duration of the call
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">The Event Args</param>
        private void TimerTick(object sender, EventArgs e)
        {
            // "mm\:ss" shows only the minutes and seconds parts. For example, 1 h 2 min 5 s
            // elapsed shows as "02:05".
            this.CallDuration = DateTime.Now.Subtract(this.callStartTime).ToString("mm\\:ss");
            this.NotifyPropertyChanged("CallDuration");
        }

        /// <summary>
        /// Notification that the account's avatar image changed.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void AccountService_AvatarImageChanged(object sender, EventArgs e)
        {
            // Clearing the cache makes the next read of Avatar fetch the new image.
            this.Avatar = null;
        }

        /// <summary>
        /// Notifies the view of call status
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void OnIsInCallChanged(object sender, CallStateChangedEventArgs e)
        {
            // The timer start is guarded, so a second notification while the timer runs keeps the
            // original start time and the duration is not reset.
            if (this.callService.GetIsInCall(e.ConversationOid))
            {
                this.OngoingConversationId = e.ConversationOid;
                this.IsInCall = true;
                DispatcherHelper.InvokeOnUiThread(() =>
                {
                    if (this.callTimer != null && !this.callTimer.IsEnabled)
                    {
                        this.callStartTime = DateTime.Now;
                        this.callTimer.Start();
                    }
                });
            }
            else if (this.OngoingConversationId == e.ConversationOid)
            {
                this.IsInCall = false;
                DispatcherHelper.InvokeOnUiThread(() => this.callTimer.Stop());
            }

            // Listeners are notified on the UI thread in every case, including when neither branch
            // changed anything.
            DispatcherHelper.InvokeOnUiThread(() => this.onInCallChanged(this, new EventArgs()));
        }

        /// <summary>
        /// Common method for getting network status and updating view
        /// </summary>
        /// <param name="networkStatus">The network status</param>
        private void NetworkStatusUpdatedAction(NetworkStatus networkStatus)
        {
            this.Availability = NetworkStatusToString(networkStatus);
        }

        /// <summary>
        /// Converts the NetworkStatus enum to string
        /// </summary>
        /// <param name="networkStatus">The NetworkStatus enum</param>
        /// <returns>The string value of the status</returns>
        private string NetworkStatusToString(NetworkStatus networkStatus)
        {
            // Any status other than Connected or Disconnected throws. That also applies to the
            // value read in the constructor, so construction would fail.
            switch (networkStatus)
            {
                case NetworkStatus.Connected:
                    return Resources.LocalizedStrings.HomePageNetWorkStatusAvailable;
                case NetworkStatus.Disconnected:
                    return Resources.LocalizedStrings.HomePageNetWorkStatusNotConnected;
                default:
                    throw new ArgumentException("Unexpected network status received");
            }
        }

        /// <summary>
        /// Notifies the view about Participants change in converation for local user
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Args</param>
        private void OnParticipantListChanged(object sender, EventArgs e)
        {
            // A participant change alters the "+ n" part of the group label. The view re-reads
            // ConversationDisplayName, and that read may clear IsInCall.
            this.NotifyPropertyChanged("ConversationDisplayName");
        }
    }
}
