namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Media;
    using Microsoft.Phone.Reactive;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// One contact in a list of contacts: its name, mood, availability and avatar, kept current from the
    /// contacts service; opening it opens the conversation with the contact.
    /// </summary>
    public class ContactsListItemViewModel : ViewModelBase, IComparable<ContactsListItemViewModel>, IDisposable
    {
        private readonly string contactId;
        private readonly IContactsService contactsService;
        private readonly INavigationService navigationService;
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactsListItemViewModel");

        private string realName;
        private string moodMessage;
        private Availability availability;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsListItemViewModel"/> class. Designer only.
        /// </summary>
        public ContactsListItemViewModel()
        {
            // This is only for the designer. No service is set and no subscription is made.
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsListItemViewModel"/> class.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <param name="contactsService">The service that knows the contact.</param>
        /// <param name="navigationService">The navigation service.</param>
        public ContactsListItemViewModel(string contactId, IContactsService contactsService, INavigationService navigationService)
        {
            // The id must be non-empty because RealName and GroupKey read it.
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");
            VerifyArgument.IsNotNull(contactsService, "contactsService");

            this.contactId = contactId;
            this.contactsService = contactsService;
            this.navigationService = navigationService;

            // The current values are read at once, so bindings have data before the first change
            // arrives.
            this.realName = contactsService.GetDisplayName(contactId);
            this.moodMessage = contactsService.GetMoodMessage(contactId);
            this.availability = contactsService.GetAvailability(contactId);

            // Every subscription is held in the disposables and ends on Dispose.
            this.disposables.Add(contactsService.GetDisplayNameAsync(contactId, this.OnDisplayNameChanged));
            this.disposables.Add(contactsService.GetMoodMessageAsync(contactId, this.OnMoodMessageChanged));
            this.disposables.Add(contactsService.GetAvailabilityAsync(contactId, this.OnAvailabilityChanged));
            this.disposables.Add(contactsService.ObserveContactPropertyChanged(contactId, this.OnContactPropertyChanged));
        }

        /// <summary>
        /// Raised when the contact's name changed (its place in a sorted list may change).
        /// </summary>
        public event EventHandler<ContactListItemViewModelUpdatedEventArgs> Updated = (_, __) => { };

        /// <summary>
        /// Gets the contact's id.
        /// </summary>
        public string ContactId
        {
            get { return this.contactId; }
        }

        /// <summary>
        /// Gets the contact's name as shown (the id when it has none).
        /// </summary>
        public string RealName
        {
            get
            {
                // The prefix is compared with the lower-cased id, so it only matches if the
                // constant is lower case. Such contacts show a localized text instead of the id.
                if (this.contactId.ToLower().StartsWith(Constants.ContactUndisclosedPstn))
                {
                    return LocalizedStrings.UnknownNumber;
                }

                // A null or empty name falls back to the id.
                return string.IsNullOrEmpty(this.realName) ? this.contactId : this.realName;
            }
        }

        /// <summary>
        /// Gets the first letter of the name, upper case: the key of the contact's group.
        /// </summary>
        public char GroupKey
        {
            get
            {
                string name = this.RealName;
                // '#' groups a contact without a name. Otherwise the letter is upper-cased in the
                // UI culture, so "émile" is grouped under 'É'.
                return string.IsNullOrEmpty(name) ? '#' : char.ToUpper(name[0], CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Gets the contact's mood message.
        /// </summary>
        public string MoodMessage
        {
            // A null mood shows as empty text.
            get { return this.moodMessage ?? string.Empty; }
        }

        /// <summary>
        /// Gets the contact's availability as shown.
        /// </summary>
        public string Availability
        {
            get { return AvailabilityText(this.availability); }
        }

        /// <summary>
        /// Gets how an availability is shown.
        /// </summary>
        /// <param name="availability">The availability.</param>
        /// <returns>Its text.</returns>
        internal static string AvailabilityText(Services.Interfaces.Availability availability)
        {
            switch (availability)
            {
                case Services.Interfaces.Availability.Online:
                    return LocalizedStrings.ContactsProfilePageAvailabilityOnline;
                case Services.Interfaces.Availability.Away:
                    return LocalizedStrings.ContactsProfilePageAvailabilityAway;
                case Services.Interfaces.Availability.DoNotDisturb:
                    return LocalizedStrings.ContactsProfilePageAvailabilityDoNotDisturb;
                case Services.Interfaces.Availability.Offline:
                    return LocalizedStrings.ContactsProfilePageAvailabilityOffline;
                case Services.Interfaces.Availability.PendingAuthorization:
                    return LocalizedStrings.ContactsProfilePagePendingContactRequest;
                default:
                    // An availability not listed here shows nothing.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the contact's small avatar.
        /// </summary>
        public ImageSource Avatar
        {
            // The avatar is not cached. It is read from the service on every get, and a raised
            // "Avatar" notification makes bindings read it again.
            get { return this.contactsService.GetSmallAvatarImage(this.contactId); }
        }

        /// <summary>
        /// Gets a value indicating whether the user has blocked the contact.
        /// </summary>
        public bool IsBlockedContact
        {
            get { return this.contactsService.IsBlockedContact(this.contactId); }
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
            // This depends on the kind of service the item was built with, not on the contact.
            get { return this.contactsService is INativeContactsService; }
        }

        /// <summary>
        /// Unblocks the contact.
        /// </summary>
        public void UnblockContact()
        {
            this.contactsService.UnblockContact(this.contactId);
        }

        /// <summary>
        /// Opens the conversation with the contact.
        /// </summary>
        public void OpenConversation()
        {
            // The flag is passed as "True" or "False" in invariant culture.
            this.navigationService.Navigate(
                LocationStrings.VIEW_CONVERSATION,
                new Dictionary<string, string>
                {
                    { LocationStrings.PARAMETER_ID, this.contactId },
                    { LocationStrings.PARAMETER_NATIVE_CONTACT, this.IsNativeContact.ToString(CultureInfo.InvariantCulture) },
                });
        }

        /// <summary>
        /// Compares by the name as shown, ignoring case: the order of sorted lists.
        /// </summary>
        /// <param name="other">The other contact.</param>
        /// <returns>Less than zero when this contact comes first.</returns>
        public int CompareTo(ContactsListItemViewModel other)
        {
            // Any contact sorts after null. Otherwise the order is the shown name compared
            // ignoring case in the current culture, the same comparison used for insertion in
            // contact selection.
            return other == null ? 1 : string.Compare(this.RealName, other.RealName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Ends the subscriptions.
        /// </summary>
        public void Dispose()
        {
            // The guard lets only the first call end the subscriptions.
            if (this.disposeGuard.CanDispose)
            {
                this.disposables.Dispose();
            }
        }

        private void OnDisplayNameChanged(string displayName)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                // Name notifications and Updated are raised only on a real change. Mood and
                // availability notify on every callback.
                if (this.realName != displayName)
                {
                    this.realName = displayName;
                    this.NotifyPropertyChanged("RealName");
                    // Updated tells listeners that the name changed, since the item's place in a
                    // sorted list may have moved.
                    this.Updated(this, new ContactListItemViewModelUpdatedEventArgs(this.contactId));
                }
            });
        }

        private void OnMoodMessageChanged(string mood)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                this.moodMessage = mood;
                this.NotifyPropertyChanged("MoodMessage");
            });
        }

        private void OnAvailabilityChanged(Availability newAvailability)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                this.availability = newAvailability;
                this.NotifyPropertyChanged("Availability");
            });
        }

        private void OnContactPropertyChanged(ContactPropertyKind kind)
        {
            // Only avatar changes are handled here. Name, mood and availability have their own
            // subscriptions.
            if (kind == ContactPropertyKind.AvatarImage)
            {
                DispatcherHelper.InvokeOnUiThread(() => this.NotifyPropertyChanged("Avatar"));
            }
        }
    }
}
