namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Microsoft.Phone.Reactive;
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    /// <summary>
    /// The contacts the user picks from to start a conversation or to add people to one. Some contacts can be
    /// "special treated": those already in the conversation, hidden from the list and, when asked, counted as picked.
    /// </summary>
    public sealed class ContactSelectionViewModel : ViewModelBase, IDisposable
    {
        private readonly IContactsService contactsService;
        private readonly ContactSelectionItemViewModelFactory itemViewModelFactory;
        private readonly List<string> specialTreatedContacts;
        private readonly bool hideSpecialTreatedContacts;
        private readonly bool selectSpecialTreatedContacts;
        private readonly ObservableKeyCollection<string, ContactSelectionItemViewModel> contacts = new ObservableKeyCollection<string, ContactSelectionItemViewModel>(item => item.ContactId);
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactSelectionViewModel");

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactSelectionViewModel"/> class: every contact of the list can be picked.
        /// </summary>
        /// <param name="contactsService">The service that knows the contacts.</param>
        /// <param name="contactListType">The list the contacts come from.</param>
        /// <param name="itemViewModelFactory">The factory of the items.</param>
        public ContactSelectionViewModel(IContactsService contactsService, ContactListType contactListType, ContactSelectionItemViewModelFactory itemViewModelFactory)
            : this(contactsService, contactListType, new List<string>(), false, false, itemViewModelFactory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactSelectionViewModel"/> class.
        /// </summary>
        /// <param name="contactsService">The service that knows the contacts.</param>
        /// <param name="contactListType">The list the contacts come from.</param>
        /// <param name="specialTreatedContacts">The contacts treated apart (those already in the conversation).</param>
        /// <param name="hideSpecialTreatedContacts">Whether the special treated contacts are left out of the list.</param>
        /// <param name="selectSpecialTreatedContacts">Whether the special treated contacts count as picked.</param>
        /// <param name="itemViewModelFactory">The factory of the items.</param>
        public ContactSelectionViewModel(IContactsService contactsService, ContactListType contactListType, IList<string> specialTreatedContacts, bool hideSpecialTreatedContacts, bool selectSpecialTreatedContacts, ContactSelectionItemViewModelFactory itemViewModelFactory)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(specialTreatedContacts, "specialTreatedContacts");
            VerifyArgument.IsNotNull(itemViewModelFactory, "itemViewModelFactory");

            this.contactsService = contactsService;
            this.itemViewModelFactory = itemViewModelFactory;
            // Empty ids and repeats are dropped, and the list is copied, so GetSelectedIds never
            // returns an empty or repeated id from it and later changes to the caller's list have
            // no effect here.
            this.specialTreatedContacts = specialTreatedContacts.Where(id => !string.IsNullOrEmpty(id)).Distinct().ToList();
            this.hideSpecialTreatedContacts = hideSpecialTreatedContacts;
            this.selectSpecialTreatedContacts = selectSpecialTreatedContacts;

            // In the designer no service is called and the list stays empty.
            if (!DesignerProperties.IsInDesignTool)
            {
                // The subscription starts before the existing contacts are read, so a contact
                // added in between still arrives. A contact reported by both paths is dropped by
                // the key check in OnContactAdded.
                this.disposables.Add(contactsService.GetContactListAsync(contactListType, this.OnContactAdded, this.OnContactRemoved));
                foreach (var contactId in contactsService.GetExistingContacts(contactListType))
                {
                    this.OnContactAdded(contactId);
                }
            }
        }

        /// <summary>
        /// Gets the contacts that can be picked, sorted by name.
        /// </summary>
        public ObservableKeyCollection<string, ContactSelectionItemViewModel> Contacts
        {
            get { return this.contacts; }
        }

        /// <summary>
        /// Gets or sets the contact the user picked last: setting it toggles whether the contact is picked.
        /// </summary>
        public ContactSelectionItemViewModel SelectedContact
        {
            get
            {
                // This always returns null, so the list never keeps a selection and every pick
                // goes through the setter as a toggle.
                return null;
            }

            set
            {
                if (value != null)
                {
                    value.IsSelected = !value.IsSelected;

                    // Clears the list's selection once the list is done with it, so that picking the contact again toggles it back.
                    DispatcherHelper.BeginInvoke(() => this.NotifyPropertyChanged("SelectedContact"));
                }
            }
        }

        /// <summary>
        /// Gets the ids of the picked contacts: the special treated ones first when they count as picked.
        /// </summary>
        /// <returns>The ids.</returns>
        public List<string> GetSelectedIds()
        {
            var ids = new List<string>();
            // Special treated contacts count as picked even when they are hidden from the list.
            if (this.selectSpecialTreatedContacts)
            {
                ids.AddRange(this.specialTreatedContacts);
            }

            foreach (var item in this.contacts)
            {
                // The Contains check keeps a special treated contact that is both shown and picked
                // from appearing twice.
                if (item.IsSelected && !ids.Contains(item.ContactId))
                {
                    ids.Add(item.ContactId);
                }
            }

            return ids;
        }

        /// <summary>
        /// Ends the subscriptions.
        /// </summary>
        public void Dispose()
        {
            // The guard lets only the first call dispose.
            if (this.disposeGuard.CanDispose)
            {
                // Subscriptions end first. The items are disposed on the UI thread, the only
                // thread that changes the collection.
                this.disposables.Dispose();
                DispatcherHelper.InvokeOnUiThread(() =>
                {
                    foreach (var item in this.contacts)
                    {
                        item.Dispose();
                    }
                });
            }
        }

        private void OnContactAdded(string contactId)
        {
            // Hidden contacts and empty ids are filtered before anything is queued on the UI
            // thread.
            if (string.IsNullOrEmpty(contactId) || (this.hideSpecialTreatedContacts && this.specialTreatedContacts.Contains(contactId)))
            {
                return;
            }

            DispatcherHelper.InvokeOnUiThread(() =>
            {
                // The same id can come from both the subscription and the initial list, and only
                // the first one is kept.
                if (this.contacts.Contains(contactId))
                {
                    return;
                }

                var item = this.itemViewModelFactory.CreateViewModel(contactId);
                if (item.Visibility != Visibility.Visible)
                {
                    // Phone numbers can't chat.
                    item.Dispose();
                    return;
                }

                // An item starts picked only when it is special treated and those count as picked.
                item.IsSelected = this.selectSpecialTreatedContacts && this.specialTreatedContacts.Contains(contactId);
                // This finds the place after every item whose name compares less than or equal,
                // ignoring case, so equal names keep their arrival order. For example, adding
                // "Bob" to "Ann", "bob", "Cy" gives index 2, after "bob". The name is only
                // compared at insertion.
                int index = 0;
                while (index < this.contacts.Count && string.Compare(this.contacts[index].RealName, item.RealName, StringComparison.CurrentCultureIgnoreCase) <= 0)
                {
                    index++;
                }

                this.contacts.Insert(index, item);
            });
        }

        private void OnContactRemoved(string contactId)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                ContactSelectionItemViewModel item;
                // Unknown ids are ignored, such as ids that were filtered out or were never added.
                if (contactId != null && this.contacts.TryGetByKey(contactId, out item))
                {
                    this.contacts.Remove(item);
                    // A removed item ends its own subscriptions.
                    item.Dispose();
                }
            });
        }
    }
}
