/*
 * View model for a contacts page where the user switches between three contact lists: the phone
 * address book, all contacts and online contacts. Each list view model is built only when first
 * read through SelectedContacts, whose getter also updates the filter caption and the empty-list
 * message. SelectFilterCommand runs SelectFilter, which parses the chosen filter name, hides the
 * selector, saves the choice to app settings and raises a delayed change notification so bindings
 * read SelectedContacts again. Dispose releases only the lists that were actually created.
 */
using Microsoft.Phone.Tasks;
using Cyvotra.Common;
using Cyvotra.Resources;
using Cyvotra.Services.Interfaces;
using Cyvotra.Settings;
using Cyvotra.ViewModels.Factories;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Cyvotra.ViewModels
{
    public sealed class ContactsViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// The three lists share one generic type and differ only in the service, list type and
        /// item factory given to each.
        /// </summary>
        private readonly Lazy<ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>> phoneBookContacts;
        private readonly Lazy<ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>> allContacts;
        private readonly Lazy<ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>> onlineContacts;

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactsViewModel");
        private readonly DelegatingDisposable disposables = new DelegatingDisposable();

        private ContactsFilter selectedFilter;
        private string noContactsErrorMessage = string.Empty;
        private string selectedFilterText;
        private ICommand selectFilterCommand;

        private readonly IAccountService accountService;
        private readonly IContactsService contactsService;

        private bool isFilterSelectorVisible;
        /// <summary>
        /// Stays true until the first SelectFilter call; lists created before then get
        /// ShowContactsEmptyMessage set to true, and lists created after get false.
        /// </summary>
        private bool isFirstSelection = true;

        /// <summary>
        /// Constructor for design tools only; it leaves the services and the lazy lists null.
        /// </summary>
        public ContactsViewModel() 
        {
            Verify.IsInDesignTool();
        }

        public ContactsViewModel(
            IContactsService contactsService,
            IContactsService nativeContactsService,
            ContactsListItemViewModelFactory itemViewModelFactory,
            ContactsListItemViewModelFactory nativeItemViewModelFactory,
            IAccountService accountService)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");
            VerifyArgument.IsNotNull(itemViewModelFactory, "itemViewModelFactory");
            VerifyArgument.IsNotNull(nativeItemViewModelFactory, "nativeItemViewModelFactory");
            VerifyArgument.IsNotNull(accountService, "accountService");

            this.accountService = accountService;
            this.contactsService = contactsService;

            // The address book list is the only one built from the native service and the native
            // item factory; the other two share contactsService and itemViewModelFactory. The
            // second lambda reads isFirstSelection when it runs, not when the Lazy is constructed.
            phoneBookContacts = new Lazy<ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>>(
                () => new ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>(
                    nativeContactsService,
                    ContactListType.AddressBook,
                    nativeItemViewModelFactory),
                s => s.ShowContactsEmptyMessage = isFirstSelection);

            allContacts = new Lazy<ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>>(
                () => new ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>(contactsService, ContactListType.All, itemViewModelFactory),
                s => s.ShowContactsEmptyMessage = isFirstSelection);

            onlineContacts = new Lazy<ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>>(
                () => new ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory>(contactsService, ContactListType.Online, itemViewModelFactory),
                s => s.ShowContactsEmptyMessage = isFirstSelection);

            // Checking HasValue first keeps cleanup from creating a list just to dispose it.
            disposables.Add(() =>
            {
                if (phoneBookContacts.HasValue)
                {
                    phoneBookContacts.Value.Dispose();
                }

                if (allContacts.HasValue)
                {
                    allContacts.Value.Dispose();
                }

                if (onlineContacts.HasValue)
                {
                    onlineContacts.Value.Dispose();
                }
            });

            // Runs last because its notification can make bindings read SelectedContacts, which
            // needs the lazy fields assigned above.
            LoadFilterSetting();
        }

        public void Dispose()
        {
            // Cleanup goes through the guard, so the delegated disposal runs only when the guard
            // allows it.
            if (disposeGuard.CanDispose)
            {
                disposables.Dispose();
            }
        }

        /// <summary>
        /// Gets the display name for root account user
        /// </summary>
        /// <value>
        /// The user real name.
        /// </value>
        public string UserRealName
        {
            // Looks up the account's user name, then asks the contacts service for that user's
            // display name.
            get { return this.contactsService.GetDisplayName(this.accountService.GetUserName()); }
        }

        public string NoContactsErrorMessage
        {
            get
            {
                return noContactsErrorMessage;
            }

            set
            {
                if (noContactsErrorMessage != value)
                {
                    noContactsErrorMessage = value;
                    NotifyPropertyChanged("NoContactsErrorMessage");
                }
            }
        }

        public string SelectedFilterText
        {
            get
            {
                return this.selectedFilterText;
            }
            set
            {
                if (this.selectedFilterText != value)
                {
                    this.selectedFilterText = value;
                    this.NotifyPropertyChanged("SelectedFilterText");
                }
            }
        }

        public bool IsFilterSelectorVisible
        {
            get
            {
                return this.isFilterSelectorVisible;
            }
            set
            {
                if (this.isFilterSelectorVisible.Equals(value) == false)
                {
                    this.isFilterSelectorVisible = value;
                    this.NotifyPropertyChanged("IsFilterSelectorVisible");
                }
            }
        }

        public ContactsListViewModel<ContactsListItemViewModel, ContactsListItemViewModelFactory> SelectedContacts
        {
            get
            {
                // Reading this property has side effects. It sets the caption and empty message,
                // each raising its own notification, and it creates the chosen list on first read.
                // For example, the Online filter yields the online caption and empty message and
                // creates onlineContacts. The default branch covers All and any other enum value,
                // and it clears the empty message.
                switch (this.selectedFilter)
                {
                    case ContactsFilter.Online:
                        SelectedFilterText = LocalizedStrings.ContactsOnlineFilter;
                        NoContactsErrorMessage = LocalizedStrings.ContactsPageOnlineContactsEmpty;
                        return this.onlineContacts.Value;
                    case ContactsFilter.PhoneBook:
                        SelectedFilterText = LocalizedStrings.ContactsPhoneBookFilter;
                        NoContactsErrorMessage = LocalizedStrings.ContactsPageAddressBookEmpty;
                        return this.phoneBookContacts.Value;
                    default:
                        SelectedFilterText = LocalizedStrings.ContactsAllFilter;
                        NoContactsErrorMessage = string.Empty;
                        return this.allContacts.Value;
                }
            }
        }

        public ICommand SelectFilterCommand
        {
            // The command is created on first access and then reused.
            get { return this.selectFilterCommand ?? (this.selectFilterCommand = new RelayCommand<string>(SelectFilter)); }
        }

        /// <summary>
        /// Selects the filter.
        /// </summary>
        /// <param name="newFilter">The new filter.</param>
        private void SelectFilter(string newFilter)
        {
            // Parsing ignores case, so "online" maps to ContactsFilter.Online; a name that matches
            // no member makes Enum.Parse throw, and then nothing below runs.
            this.selectedFilter = (ContactsFilter)Enum.Parse(typeof(ContactsFilter), newFilter, true);
            // Without a delay here, the filter selector feels a little unnatural since it immediately 
            // disappears. A brief delay here helps.
            DispatcherHelper.RunDelayedOnUIThread(() => NotifyPropertyChanged("SelectedContacts"), TimeSpan.FromMilliseconds(300));
            // The selector hides at once, but the list notification fires 300 ms later.
            this.IsFilterSelectorVisible = false;
            // Lists that already exist keep their ShowContactsEmptyMessage value; only lists
            // created after this point get false.
            this.isFirstSelection = false;
            // Saved so that LoadFilterSetting restores this filter the next time the view model is
            // constructed.
            AppSettings.HomeStickyContactsFilterSetting = selectedFilter;
        }

        private void LoadFilterSetting()
        {
            this.selectedFilter = AppSettings.HomeStickyContactsFilterSetting;
            // Makes a bound view resolve SelectedContacts, which creates the list for the saved
            // filter.
            this.NotifyPropertyChanged("SelectedContacts");
        }
    }
}
