namespace Cyvotra.ViewModels
{
    using System;
    using System.ComponentModel;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    /// <summary>
    /// A list of contacts of one list type (all, online, the phone book ...): one item per contact, sorted by
    /// name and grouped by first letter, added and removed as the contacts service reports.
    /// </summary>
    /// <typeparam name="TItem">The type of the contact items.</typeparam>
    /// <typeparam name="TFactory">The factory of the items.</typeparam>
    public sealed class ContactsListViewModel<TItem, TFactory> : ViewModelBase, IDisposable
        where TItem : ContactsListItemViewModel
        where TFactory : IContactsListItemViewModelFactory<TItem>
    {
        private const string GroupKeys = "#ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        private readonly IContactsService contactsService;
        private readonly ContactListType listType;
        private readonly TFactory itemFactory;
        private readonly ObservableKeyCollection<string, TItem> items = new ObservableKeyCollection<string, TItem>(item => item.ContactId);
        private readonly ContactGroupSet<TItem> groupSet = new ContactGroupSet<TItem>(GroupKeys);
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactsListViewModel");
        private readonly IDisposable subscription;

        private bool showContactsEmptyMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsListViewModel{TItem, TFactory}"/> class.
        /// </summary>
        /// <param name="contactsService">The service that knows the contacts.</param>
        /// <param name="listType">The list type.</param>
        /// <param name="itemFactory">The factory of the items.</param>
        public ContactsListViewModel(IContactsService contactsService, ContactListType listType, TFactory itemFactory)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(itemFactory, "itemFactory");

            this.contactsService = contactsService;
            this.listType = listType;
            this.itemFactory = itemFactory;

            // In the designer no service is called, so the list stays empty and subscription stays
            // null, which Dispose allows for.
            if (!DesignerProperties.IsInDesignTool)
            {
                // Subscribe before reading the existing contacts so that a contact added between
                // the two calls is not lost. A contact reported by both is added once because of
                // the Contains check in OnContactAdded.
                this.subscription = contactsService.GetContactListAsync(listType, this.OnContactAdded, this.OnContactRemoved);

                foreach (var contactId in contactsService.GetExistingContacts(listType))
                {
                    this.OnContactAdded(contactId);
                }
            }
        }

        /// <summary>
        /// Gets the contacts, sorted by name.
        /// </summary>
        public ObservableKeyCollection<string, TItem> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// Gets the contacts grouped by the first letter of their names.
        /// </summary>
        public ObservableKeyCollection<string, ContactGroup<TItem>> Groups
        {
            get { return this.groupSet.Groups; }
        }

        /// <summary>
        /// Gets the number of contacts.
        /// </summary>
        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the "no contacts" message is shown while the list is empty.
        /// </summary>
        public bool ShowContactsEmptyMessage
        {
            get
            {
                return this.showContactsEmptyMessage;
            }

            set
            {
                if (this.showContactsEmptyMessage != value)
                {
                    this.showContactsEmptyMessage = value;
                    this.NotifyPropertyChanged("ShowContactsEmptyMessage");
                }
            }
        }

        /// <summary>
        /// Ends the subscription and the items' subscriptions.
        /// </summary>
        public void Dispose()
        {
            // The guard lets this body run at most once. The items are bound to the UI, so they
            // are detached and disposed on the UI thread.
            if (this.disposeGuard.CanDispose)
            {
                if (this.subscription != null)
                {
                    this.subscription.Dispose();
                }

                DispatcherHelper.InvokeOnUiThread(() =>
                {
                    foreach (var item in this.items)
                    {
                        item.Updated -= this.OnItemUpdated;
                        item.Dispose();
                    }
                });
            }
        }

        /// <summary>
        /// Null or empty ids are ignored. The duplicate check runs inside the UI-thread callback,
        /// where all changes to items happen, so an id from the snapshot and the same id from the
        /// live feed still give one item.
        /// </summary>
        private void OnContactAdded(string contactId)
        {
            if (string.IsNullOrEmpty(contactId))
            {
                return;
            }

            DispatcherHelper.InvokeOnUiThread(() =>
            {
                if (this.items.Contains(contactId))
                {
                    return;
                }

                var item = this.itemFactory.CreateViewModel(contactId);
                item.Updated += this.OnItemUpdated;
                this.Insert(item);
                this.NotifyPropertyChanged("Count");
            });
        }

        /// <summary>
        /// A null id, or an id not in the list, does nothing. The item is taken out of both lists
        /// before it is detached and disposed.
        /// </summary>
        private void OnContactRemoved(string contactId)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                TItem item;
                if (contactId != null && this.items.TryGetByKey(contactId, out item))
                {
                    this.Remove(item);
                    item.Updated -= this.OnItemUpdated;
                    item.Dispose();
                    this.NotifyPropertyChanged("Count");
                }
            });
        }

        /// <summary>
        /// An update may change the sort position or the group, so the item is taken out and
        /// inserted again in its new place.
        /// </summary>
        private void OnItemUpdated(object sender, ContactListItemViewModelUpdatedEventArgs e)
        {
            TItem item;
            if (this.items.TryGetByKey(e.ContactId, out item))
            {
                this.Remove(item);
                this.Insert(item);
            }
        }

        private void Insert(TItem item)
        {
            this.items.Insert(IndexFor(this.items, item), item);

            var group = this.groupSet.GetGroupByKey(item.GroupKey);
            group.Insert(IndexFor(group, item), item);
        }

        /// <summary>
        /// Every group is searched instead of the one for item.GroupKey, because this also runs
        /// after an update that may have changed the key. An item sits in at most one group, so the
        /// search stops at the first hit.
        /// </summary>
        private void Remove(TItem item)
        {
            this.items.Remove(item);
            foreach (var group in this.groupSet.Groups)
            {
                if (group.Remove(item))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first element that sorts after item, so equal items keep their
        /// arrival order. For A, B, B, C, inserting B gives 3. An empty list gives 0. This is a
        /// linear scan.
        /// </summary>
        private static int IndexFor(System.Collections.Generic.IList<TItem> list, TItem item)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].CompareTo(item) > 0)
                {
                    return i;
                }
            }

            return list.Count;
        }
    }
}
