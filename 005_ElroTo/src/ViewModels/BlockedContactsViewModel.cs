/*
 * Keeps a UI-bound list of blocked contacts in step with the contacts service. The constructor
 * subscribes to blocked-list additions and removals, then seeds the list with the contacts already
 * blocked. Each callback may run off the UI thread, so list changes are always marshalled to the
 * dispatcher. Items are keyed by ContactId so removals can find their view model. Dispose ends the
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.ViewModels
{
  public sealed class BlockedContactsViewModel : ViewModelBase, IDisposable
  {
    private readonly IContactsService contactsService;
    private readonly INavigationService navigationService;
    /// <summary>
    /// Keyed by ContactId so OnRemoved can look up the item to drop by id alone.
    /// </summary>
    private readonly SortableObservableKeyCollection<string, ContactsListItemViewModel> blockedContacts = new SortableObservableKeyCollection<string, ContactsListItemViewModel>(x => x.ContactId);
    private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("BlockedContactsViewModel");
    private readonly CompositeDisposable disposables = new CompositeDisposable(new IDisposable[0]);

    public BlockedContactsViewModel()
    {
      Verify.IsInDesignTool();
    }

    public BlockedContactsViewModel(IContactsService contactsService, INavigationService navigationService)
    {
      VerifyArgument.IsNotNull(contactsService, "contactsService");
      VerifyArgument.IsNotNull(navigationService, "navigationService");
      this.contactsService = contactsService;
      this.navigationService = navigationService;
      if (!DesignerProperties.IsInDesignTool)
      {
        // The returned subscription is kept so Dispose can stop further OnAdded/OnRemoved
        // callbacks.
        this.disposables.Add(this.contactsService.GetContactListAsync(ContactListType.Blocked, new Action<string>(this.OnAdded), new Action<string>(this.OnRemoved)));
        DispatcherHelper.InvokeOnUiThread(() =>
        {
          foreach (string contactId in this.contactsService.GetExistingContacts(ContactListType.Blocked))
            this.OnAdded(contactId);
        });
      }
    }

    public ObservableCollection<ContactsListItemViewModel> BlockedContacts
    {
      get
      {
        return this.blockedContacts;
      }
    }

    public void Dispose()
    {
      // The guard decides whether this call goes ahead; when it refuses, the subscription is left
      // as it is.
      if (!this.disposeGuard.CanDispose)
        return;
      this.disposables.Dispose();
    }

    public void UnblockContact(ContactsListItemViewModel contactSelectionItemViewModel)
    {
      this.contactsService.UnblockContact(contactSelectionItemViewModel.ContactId);
    }

    private void OnAdded(string contactId)
    {
      // The item is built on the calling thread; only the collection change is posted to the UI
      // thread.
      ContactsListItemViewModel itemViewModel = new ContactsListItemViewModel(contactId, this.contactsService, this.navigationService);
      DispatcherHelper.InvokeOnUiThread(() => this.blockedContacts.Add(itemViewModel));
    }

    private void OnRemoved(string contactId)
    {
      ContactsListItemViewModel itemViewModel;
      // An id that is not in the list, for example one removed already, is ignored.
      if (!this.blockedContacts.TryGetByKey(contactId, out itemViewModel))
        return;
      DispatcherHelper.InvokeOnUiThread(() => this.blockedContacts.Remove(itemViewModel));
    }
  }
}
