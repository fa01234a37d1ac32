namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using Microsoft.Phone.Reactive;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// The contact's profile, shown on the profile pivot of the conversation page: name, mood, availability,
    /// avatar and details, kept current from the contacts service.
    /// </summary>
    public class ProfileViewModel : ViewModelBase, IProfileViewModel, IDisposable
    {
        /// <summary>
        /// Names sent with VisualStateChanged. The handler gets whichever of the two fits the
        /// current avatar.
        /// </summary>
        private const string CustomAvatarStateName = "CustomAvatarState";
        private const string DefaultAvatarStateName = "DefaultAvatarState";

        private readonly string contactId;
        private readonly IContactsService contactsService;
        private readonly IStateManager stateManager;
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ProfileViewModel");

        private Availability availability;
        private Visibility profileImageCollapsedState = Visibility.Collapsed;
        private bool isIncomingContactRequest;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileViewModel"/> class. Designer only.
        /// </summary>
        public ProfileViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileViewModel"/> class.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <param name="contactsService">The service that knows the contact.</param>
        /// <param name="stateManager">The state manager of the conversation.</param>
        public ProfileViewModel(string contactId, IContactsService contactsService, IStateManager stateManager)
        {
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(stateManager, "stateManager");

            this.contactId = contactId;
            this.contactsService = contactsService;
            this.stateManager = stateManager;

            // Read once here, and a buddy never counts as an incoming request. Afterwards it
            // changes only through the setter, because OnContactPropertyChanged does not touch it.
            this.isIncomingContactRequest = !contactsService.IsBuddy(contactId) && contactsService.IsWaitingForAuthorizationByMe(contactId);
            // Read up front so Availability has a value before the first change arrives.
            this.availability = contactsService.GetAvailability(contactId);

            // Both subscriptions end in Dispose.
            this.disposables.Add(contactsService.GetAvailabilityAsync(contactId, this.OnAvailabilityChanged));
            this.disposables.Add(contactsService.ObserveContactPropertyChanged(contactId, this.OnContactPropertyChanged));

            // The avatar state is raised again on each NavigatedTo, not only when the avatar
            // changes.
            this.stateManager.Subscribe(this, ConversationState.NavigatedTo, this.RaiseAvatarVisualState);
        }

        /// <summary>
        /// Raised when the page should go to another visual state (the avatar states).
        /// </summary>
        public event EventHandler<VisualStateEventArgs> VisualStateChanged = (_, __) => { };

        /// <summary>
        /// Gets the header of the profile pivot.
        /// </summary>
        public string Header
        {
            get { return LocalizedStrings.ConversationPageProfilePivotHeader; }
        }

        /// <summary>
        /// Gets the contact's id.
        /// </summary>
        public string CyvotraName
        {
            get { return this.contactId; }
        }

        /// <summary>
        /// Gets the contact's name as shown.
        /// </summary>
        public string RealName
        {
            get
            {
                // ToLower uses the current culture. An undisclosed number shows the localized text
                // instead of the id.
                if (this.contactId.ToLower().StartsWith(Constants.ContactUndisclosedPstn))
                {
                    return LocalizedStrings.UnknownNumber;
                }

                // IsNativeContact depends on the service type, not on the contact. So a PSTN
                // contact uses the PSTN lookup only when the service is not the native one. An
                // empty name falls back to the id.
                string name = this.IsPstnContact && !this.IsNativeContact
                    ? this.contactsService.GetDisplayNameForPstnContact(this.contactId)
                    : this.contactsService.GetDisplayName(this.contactId);
                return string.IsNullOrEmpty(name) ? this.contactId : name;
            }
        }

        /// <summary>
        /// Gets the contact's mood message.
        /// </summary>
        public string MoodMessage
        {
            get { return this.contactsService.GetMoodMessage(this.contactId); }
        }

        /// <summary>
        /// Gets the contact's availability as shown.
        /// </summary>
        public string Availability
        {
            // Reads the cached field, which OnAvailabilityChanged and the Availability property
            // kind keep current.
            get { return ContactsListItemViewModel.AvailabilityText(this.availability); }
        }

        /// <summary>
        /// Gets the contact's large avatar, or the default picture.
        /// </summary>
        public ImageSource Avatar
        {
            get { return this.contactsService.GetLargeOrDefaultAvatarImage(this.contactId); }
        }

        /// <summary>
        /// Gets where the contact lives: city, state and country as known.
        /// </summary>
        public string Location
        {
            get
            {
                var parts = new List<string>();
                // Empty parts are dropped so no stray separators appear. For example, "Paris", ""
                // and "France" give "Paris, France".
                foreach (var part in new[] { this.contactsService.GetCity(this.contactId), this.contactsService.GetState(this.contactId), this.contactsService.GetCountry(this.contactId) })
                {
                    if (!string.IsNullOrEmpty(part))
                    {
                        parts.Add(part);
                    }
                }

                return string.Join(", ", parts.ToArray());
            }
        }

        /// <summary>
        /// Gets the contact's own words about them.
        /// </summary>
        public string AboutMe
        {
            get { return this.contactsService.GetAboutMe(this.contactId); }
        }

        /// <summary>
        /// Gets the contact's phone number.
        /// </summary>
        public string PhoneNumber
        {
            get { return this.contactsService.GetPhoneNumber(this.contactId); }
        }

        /// <summary>
        /// Gets a value indicating whether the contact is a phone number.
        /// </summary>
        public bool IsPstnContact
        {
            get { return this.contactsService.IsPstnContact(this.contactId); }
        }

        /// <summary>
        /// Gets a value indicating whether the contact is from the phone's address book.
        /// </summary>
        public bool IsNativeContact
        {
            // Gives the same answer for every contact id handled by this service.
            get { return this.contactsService is INativeContactsService; }
        }

        /// <summary>
        /// Gets or sets the visibility of the profile image in the chat (in step with the call grid).
        /// </summary>
        public Visibility ProfileImageCollapsedState
        {
            get
            {
                return this.profileImageCollapsedState;
            }

            set
            {
                // Notifies only on an actual change. IsIncomingContactRequest does the same.
                if (this.profileImageCollapsedState != value)
                {
                    this.profileImageCollapsedState = value;
                    this.NotifyPropertyChanged("ProfileImageCollapsedState");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the contact asks the user for authorization.
        /// </summary>
        public bool IsIncomingContactRequest
        {
            get
            {
                return this.isIncomingContactRequest;
            }

            set
            {
                if (this.isIncomingContactRequest != value)
                {
                    this.isIncomingContactRequest = value;
                    this.NotifyPropertyChanged("IsIncomingContactRequest");
                }
            }
        }

        /// <summary>
        /// Ends the subscriptions.
        /// </summary>
        public void Dispose()
        {
            if (this.disposeGuard.CanDispose)
            {
                // A delegate made from the same method and target compares equal, so this finds
                // the subscription made in the constructor.
                this.stateManager.Unsubscribe(ConversationState.NavigatedTo, this.RaiseAvatarVisualState);
                this.disposables.Dispose();
            }
        }

        private void OnAvailabilityChanged(Availability newAvailability)
        {
            // The field change and the notification both happen on the UI thread.
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                this.availability = newAvailability;
                this.NotifyPropertyChanged("Availability");
            });
        }

        private void OnContactPropertyChanged(ContactPropertyKind kind)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                // Kinds not listed are ignored.
                switch (kind)
                {
                    case ContactPropertyKind.DisplayName:
                        this.NotifyPropertyChanged("RealName");
                        break;
                    case ContactPropertyKind.MoodMessage:
                        this.NotifyPropertyChanged("MoodMessage");
                        break;
                    case ContactPropertyKind.AvatarImage:
                        this.NotifyPropertyChanged("Avatar");
                        // An avatar change can switch between the custom and the default state.
                        this.RaiseAvatarVisualState();
                        break;
                    case ContactPropertyKind.Availability:
                        // Re-read from the service rather than taken from the notification.
                        this.availability = this.contactsService.GetAvailability(this.contactId);
                        this.NotifyPropertyChanged("Availability");
                        break;
                    case ContactPropertyKind.City:
                    case ContactPropertyKind.Province:
                    case ContactPropertyKind.Country:
                        this.NotifyPropertyChanged("Location");
                        break;
                    case ContactPropertyKind.About:
                        this.NotifyPropertyChanged("AboutMe");
                        break;
                    case ContactPropertyKind.PhoneMobile:
                    case ContactPropertyKind.PhoneHome:
                    case ContactPropertyKind.PhoneOffice:
                        this.NotifyPropertyChanged("PhoneNumber");
                        break;
                }
            });
        }

        private void RaiseAvatarVisualState()
        {
            ImageSource avatar;
            // The custom state needs both a successful lookup and a non-null image.
            bool hasOwnAvatar = this.contactsService.TryGetLargeAvatarImage(this.contactId, out avatar) && avatar != null;
            // VisualStateChanged starts with an empty handler, so it can be raised with no
            // subscriber.
            this.VisualStateChanged(this, new VisualStateEventArgs(hasOwnAvatar ? CustomAvatarStateName : DefaultAvatarStateName));
        }
    }
}
