/*
 * Runs a directory search and collects the matching contacts for binding. SearchDirectory clears
 * earlier results and starts the service search, which reports each matching id and then
 * completion through callbacks. Both callbacks are marshalled to the UI thread: matches become
 * list items with duplicates dropped, and completion calls the subscribed action and flags failure
 * when nothing was found. Dispose ends the running search through the handle the service returned.
 */
namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    public sealed class SearchDirectoryViewModel : ViewModelBase, IDisposable
    {
        private readonly ObservableCollection<ContactsListItemViewModel> foundContacts = new ObservableCollection<ContactsListItemViewModel>();
        /// <summary>
        /// Handle returned by the latest search; disposing it ends that search, and Dispose sets it
        /// back to null.
        /// </summary>
        private IDisposable directorySearchDisposable;
        private readonly ISearchService directoryService;
        private readonly IAccountService accountService;
        private Action searchCompleteAction;

        private readonly ContactsListItemViewModelFactory contactsListItemFactory;
        private bool hasSearchFailed;
        
        public SearchDirectoryViewModel(ISearchService directoryService, IAccountService accountService, ContactsListItemViewModelFactory contactsListItemFactory)
        {
            VerifyArgument.IsNotNull(directoryService, "directoryService");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(contactsListItemFactory, "contactsListItemFactory");
            this.contactsListItemFactory = contactsListItemFactory;

            this.directoryService = directoryService;
            this.accountService = accountService;
        }

        public string MyContactId
        {
            get { return accountService.CyvotraName; }
        }

        public bool HasSearchFailed
        {
            get
            {
                return hasSearchFailed;
            }
            set
            {
                hasSearchFailed = value;
                NotifyPropertyChanged("HasSearchFailed");
            }
        }

        public ObservableCollection<ContactsListItemViewModel> Contacts
        {
            get { return foundContacts; }
        }

        public void Dispose()
        {
            if (directorySearchDisposable != null)
            {
                directorySearchDisposable.Dispose();
                directorySearchDisposable = null;
            }
        }

        public void SearchDirectory(string value)
        {
            // Failure is cleared up front, so it stays false while the new search runs.
            HasSearchFailed = false;
            foundContacts.Clear();
            directorySearchDisposable = directoryService.SearchDirectory(value, MatchFound, SearchComplete);
        }

        public void Reset()
        {
            HasSearchFailed = false;
            foundContacts.Clear();
        }

        /// <summary>
        /// Only one completion action is kept; subscribing again replaces the earlier one.
        /// </summary>
        public void SubscribeSearchComplete(Action searchCompleteAction)
        {
            this.searchCompleteAction = searchCompleteAction;
        }

        public void UnSubscribeSearchComplete()
        {
            searchCompleteAction = null;
        }

        private void SearchComplete()
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                if (searchCompleteAction != null)
                {
                    searchCompleteAction();
                }
                // The subscribed action runs before the flag is set. Zero matches count as
                // failure; one or more leave the flag false.
                HasSearchFailed = foundContacts.Count <= 0;
            });
        }

        private void MatchFound(string contactId)
        {
            // The item view model is built on the calling thread. Only the duplicate check and the
            // add run on the UI thread, so both see the same collection state.
            var contact = contactsListItemFactory.CreateViewModel(contactId);
            DispatcherHelper.InvokeOnUiThread(() =>
                                                  {
                                                      
                // Ids the service reports more than once are dropped, keeping one entry per
                // contact.
                if (!foundContacts.Any(item => item.ContactId == contactId))
                {
                    foundContacts.Add(contact);
                    NotifyPropertyChanged("Contacts");
                }
                                                  });
        }
    }
}
