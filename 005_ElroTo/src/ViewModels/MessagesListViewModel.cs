/*
 * Keeps the list of conversations shown on the messages page, ordered newest activity first and
 * filled one page at a time. Every conversation the messages service reports goes into
 * allConversations. Only those with a real timestamp are placed into the visible keyed collection,
 * either a page at a time by BindNextConversations or one at a time by ReceiveConversationAction.
 * Incoming contact requests appear as synthetic conversations with ids counted down from the top
 * of the uint range. While a request to a contact is still awaiting authorization, that contact's
 * dialog conversations are parked in a waiting list and come back when RemoveContactRequest runs.
 * Service callbacks change the collections through the UI dispatcher.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Cyvotra.Common;
using Cyvotra.Model;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;
using Cyvotra.ViewModels.Factories;
#endregion
namespace Cyvotra.ViewModels
{
    public sealed class MessagesListViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// The guard decides whether Dispose actually releases the composite.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("MessagesListViewModel");

        private readonly IMessagesService messagesService;
        private readonly IMessagesListItemViewModelFactory messagesListItemViewModelFactory;
        /// <summary>
        /// The visible list, keyed by conversation id so lookups and Contains checks go by id
        /// rather than by reference.
        /// </summary>
        private readonly ObservableKeyCollection<uint, MessagesListItemViewModel> conversations;
        private readonly IAlertService alertService;
        private readonly IContactsService contactsService;

        /// <summary>
        /// Holds the two service subscriptions plus one last-activity registration per real
        /// conversation, so Dispose ends all of them together.
        /// </summary>
        private readonly Microsoft.Phone.Reactive.CompositeDisposable disposables = new Microsoft.Phone.Reactive.CompositeDisposable();

        /// <summary>
        /// Stores all active conversations.
        /// </summary>
        private readonly Dictionary<uint, Conversation> allConversations;

        /// <summary>
        /// Conversations held back because their first participant is still awaiting authorization;
        /// RemoveContactRequest replays one per contact.
        /// </summary>
        private readonly List<Conversation> conversationsWaitingForRequestAuthorization = new List<Conversation>();

        /// <summary>
        /// Source of synthetic ids for contact requests; each request advances it by one.
        /// </summary>
        private uint contactRequestCounter;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MessagesListViewModel class. Designer only.
        /// </summary>
        public MessagesListViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Initializes a new instance of the MessagesListViewModel class.
        /// </summary>
        public MessagesListViewModel(IMessagesService messagesService, IMessagesListItemViewModelFactory messagesListItemViewModelFactory, IAlertService alertService, IContactsService contactsService)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(messagesListItemViewModelFactory, "messagesListItemViewModelFactory");
            VerifyArgument.IsNotNull(alertService, "alertService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");

            this.messagesService = messagesService;
            this.messagesListItemViewModelFactory = messagesListItemViewModelFactory;
            this.alertService = alertService;
            this.contactsService = contactsService;

            this.allConversations = new Dictionary<uint, Conversation>();

            // Create our list of conversations
            this.conversations = new ObservableKeyCollection<uint, MessagesListItemViewModel>((item) => item.ConversationId);

            // Subscriptions are only opened at run time; at design time the collections stay
            // empty.
            if (!DesignerProperties.IsInDesignTool)
            {
                IDisposable conversationDisposable = this.messagesService.ObserveConversationsAsync(ReceiveConversationsAction, ReceiveConversationAction, UpdatedConversationAction);
                // Contact-request alerts arrive as a batch, one by one, or as a removal, and each
                // is routed to the matching method here.
                IDisposable contactRequestDisposable = this.alertService.GetAuthorizationRequestAlerts(ReceiveContactRequests, ReceiveContactRequest, RemoveContactRequest);

                IEnumerable<string> existingPendingRequestContacts = contactsService.GetExistingContacts(ContactListType.WaitingForAuthorization);
                // Contacts already in the waiting-for-authorization list are replayed as contact
                // requests stamped with the current time, so they show before any new alert
                // arrives.
                foreach (var contact in existingPendingRequestContacts)
                {
                    ReceiveContactRequest(new ContactRequest { CyvotraName = contact, TimeStamp = DateTime.Now });
                }

                this.disposables.Add(conversationDisposable);
                this.disposables.Add(contactRequestDisposable);
            }
        }
        #endregion

        public void Dispose()
        {
            // Disposing the composite stops the conversation and alert subscriptions and every
            // last-activity registration made in AddToAllConversations.
            if (this.disposeGuard.CanDispose && this.disposables != null)
            {
                this.disposables.Dispose();
            }
        }

        #region Properties

        /// <summary>
        /// Indicating if there are more conversations available to display.
        /// </summary>
        public bool MoreConversationsAvailable
        {
            get
            {
                // Only conversations with a timestamp after the Unix minimum can ever be shown,
                // because AddToVisibleConversations skips the rest. Example: 30 stored, 25 with
                // real timestamps and 20 visible gives 25 > 20, so more are available.
                int numberOfAvailableTimestamps = this.allConversations.Values.Count(c => c.LastActivityTimestamp > Common.DateTimeHelper.UnixTimestampMinValue);
                return numberOfAvailableTimestamps > this.Conversations.Count;
            }
        }

        /// <summary>
        /// Whether the 'load more conversations' item is visible or not.
        /// </summary>
        private Visibility moreConversationsAvailable = Visibility.Collapsed;
        public Visibility MoreConversationsAvailableVisibility
        {
            get
            {
                return this.moreConversationsAvailable;
            }

            set
            {
                this.moreConversationsAvailable = value;
                this.NotifyPropertyChanged("MoreConversationsAvailableVisibility");
            }
        }

        /// <summary>
        /// Gets the observable conversations collection.
        /// </summary>
        public ObservableKeyCollection<uint, MessagesListItemViewModel> Conversations
        {
            get
            {
                return this.conversations;
            }
        }

        #endregion

        /// <summary>
        /// Loads the next conversations to the UI.
        /// </summary>
        public void BindNextConversations()
        {
            // The next available conversations, which are not in the UI already
            var nextAvailableConversations = this.allConversations.Values.Where(c => !this.conversations.Contains(c.Oid)).OrderByDescending(c => c.LastActivityTimestamp).Take(Constants.NumberOfConversationsPerPage).ToList();

            foreach (var conversation in nextAvailableConversations)
            {
                this.AddToVisibleConversations(conversation);
            }
        }

        public void LoadMoreConversations()
        {
            if (this.MoreConversationsAvailable)
            {
                // Shown before binding, then AddToVisibleConversations recomputes the visibility
                // after each insert.
                MoreConversationsAvailableVisibility = Visibility.Visible;
                this.BindNextConversations();
            }
        }

        /// <summary>
        /// Marks all conversations as read.
        /// </summary>
        public void MarkAllAsRead()
        {
            // Iterates a snapshot copy so changes to allConversations during the loop cannot break
            // the enumeration; contact requests are skipped because their synthetic ids belong to
            // no real conversation.
            foreach (var conversation in this.allConversations.Values.ToArray().Where(x => !x.IsContactRequest))
            {
                this.messagesService.TrySetAllMessagesToRead(conversation.Oid);
            }
        }

        public void RemoveAllConversationsByContact(string cyvotraName)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
                {
                    // remove accepted conversations
                var conversations = this.conversations.Where(c => c.Participants.Count > 0 && c.Participants[0] == cyvotraName).ToList();

                foreach (var conversation in conversations)
                {
                    this.conversations.Remove(conversation);
                    this.allConversations.Remove(conversation.ConversationId);
                }
                });

            // Requested right after the removal is handed to the dispatcher, not from inside it.
            this.messagesService.UpdateTotalUnreadConversationCount();
        }

        public void RemoveContactRequest(string cyvotraName)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
                {
                // The synthetic contact-request item for this contact is removed from the visible
                // list and from allConversations. SingleOrDefault expects at most one such item
                // per contact.
                var conversation = this.conversations.SingleOrDefault(c => c.IsContactRequest && c.Participants.Count > 0 && c.Participants[0] == cyvotraName);

                if (conversation != null)
                {
                this.conversations.Remove(conversation);
                }

                var contactRequestConversation = this.allConversations.Values.SingleOrDefault(c => c.IsContactRequest && c.Participants.Count > 0 && c.Participants[0] == cyvotraName);

                if (contactRequestConversation != null)
                {
                this.allConversations.Remove(contactRequestConversation.Oid);
                }

                // A conversation held back for this contact is fed through
                // ReceiveConversationAction before being taken off the waiting list, so it reaches
                // the normal display path.
                var pendingConversation = this.conversationsWaitingForRequestAuthorization.FirstOrDefault(c => c.Participants.Count > 0 && c.Participants[0] == cyvotraName);

                if (pendingConversation != null)
                {
                this.ReceiveConversationAction(pendingConversation);
                this.conversationsWaitingForRequestAuthorization.Remove(pendingConversation);
                }
                });

            this.messagesService.UpdateTotalUnreadConversationCount();
        }

        /// <summary>
        /// Action taken when receiving a new contact request.
        /// </summary>
        /// <param name="contactRequests">The contact requests.</param>
        private void ReceiveContactRequests(List<ContactRequest> contactRequests)
        {
            foreach (var contactRequest in contactRequests)
            {
                this.ReceiveContactRequest(contactRequest);
            }
        }

        private void ReceiveContactRequest(Services.Model.ContactRequest contactRequest)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                // Remove already existing dialog chats in UI BEFORE addding real contact request
                var dialogsToBeRemoved = Conversations.Where(c => c.Dialog && c.Participants.Count > 0 && c.Participants[0] == contactRequest.CyvotraName).ToList();

                foreach (var dialog in dialogsToBeRemoved)
                {
                    Conversations.Remove(dialog);
                }

                // Remove existing dialogs from existing chats as well
                var dialogChatsToBeRemoved = this.allConversations.Values.Where(c => c.IsDialog && c.Participants[0] == contactRequest.CyvotraName).ToList();

                foreach (var dialog in dialogChatsToBeRemoved)
                {
                    this.allConversations.Remove(dialog.Oid);
                    this.AddedToWaitingForAuthorizationList(dialog);
                }

                // ReceiveConversationAction again dispatches its own work, so the request item is
                // added in a later dispatcher step.
                this.ReceiveConversationAction(this.ConversationFromContactRequest(contactRequest));
            });
        }

        private Conversation ConversationFromContactRequest(ContactRequest contactRequest)
        {
            // Ids count down from the top of the uint range: the first request gets (uint)(-1) =
            // 4294967295, the second 4294967294. The request's timestamp becomes the activity time
            // used for sorting.
            Conversation conversation = new Conversation { DisplayName = contactRequest.CyvotraName, LastActivityTimestamp = contactRequest.TimeStamp, IsContactRequest = true, Oid = (uint)(-1 - this.contactRequestCounter++), IsDialog = true };
            conversation.Participants.Add(contactRequest.CyvotraName);
            return conversation;
        }

        /// <summary>
        /// Action taken when receiving a list of conversations.
        /// </summary>
        /// <param name="conversations">A list of new conversations.</param>
        private void ReceiveConversationsAction(IEnumerable<Conversation> conversations)
        {
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                foreach (Conversation conversation in conversations)
                {
                    // A dialog whose partner still awaits authorization is parked instead of
                    // stored; everything else is stored, then one page of the newest is shown.
                    if (conversation.IsDialog && this.alertService.IsWaitingForRequestAuthorization(conversation.Participants[0]))
                    {
                        this.conversationsWaitingForRequestAuthorization.Add(conversation);
                    }
                    else
                    {
                        this.AddToAllConversations(conversation);
                    }
                }

                this.BindNextConversations();
            });
        }

        /// <summary>
        /// An updated conversation has happened.
        /// </summary>
        /// <param name="conversation">The conversation.</param>
        private void UpdatedConversationAction(Conversation conversation)
        {
            Action action = null;

            // User has left, remove conversation from observable collection.
            if (conversation.HasLeft)
            {
                if (action == null)
                {
                    action = () =>
                    {
                        MessagesListItemViewModel viewModel;

                        if (this.conversations.TryGetByKey(conversation.Oid, out viewModel))
                        {
                            this.conversations.Remove(viewModel);
                            this.allConversations.Remove(conversation.Oid);
                        }
                    };
                }

                DispatcherHelper.InvokeOnUiThread(action);
                return;
            }

            // Conversation is dialog type and user hasn't accepted request yet.
            if (conversation.IsDialog && this.alertService.IsWaitingForRequestAuthorization(conversation.Participants[0]))
            {
                this.AddedToWaitingForAuthorizationList(conversation);
                return;
            }

            // Chat with blocked contact. Do nothing
            if (conversation.IsDialog && this.contactsService.IsBlockedContact(conversation.Participants[0]))
            {
                return;
            }

            if (action == null)
            {
                this.ReceiveConversationAction(conversation);
            }
        }

        private void AddedToWaitingForAuthorizationList(Conversation conversation)
        {
            // Keeps at most one parked conversation per first participant: an older entry for the
            // same contact is replaced by the new one.
            var conversationToRemove = this.conversationsWaitingForRequestAuthorization.FirstOrDefault(c => c.Participants[0] == conversation.Participants[0]);

            if (conversationToRemove != null)
            {
                this.conversationsWaitingForRequestAuthorization.Remove(conversationToRemove);
            }

            this.conversationsWaitingForRequestAuthorization.Add(conversation);
        }

        /// <summary>
        /// A brand new conversation has happened.
        /// </summary>
        /// <param name="conversation">The conversation.</param>
        private void ReceiveConversationAction(Conversation conversation)
        {
            Action action = null;

            // Don't disrupt user is still waiting for a contact request to be accepted
            // Postpone adding them to the list until the request is accepted.
            if (!conversation.IsContactRequest && conversation.Participants.Count > 0 && this.alertService.IsWaitingForRequestAuthorization(conversation.Participants[0]))
            {
                this.conversationsWaitingForRequestAuthorization.Add(conversation);
                return;
            }

            if (action == null)
            {
                action = () =>
                {
                    // The existence check keeps Dictionary.Add from throwing when a known
                    // conversation is received again.
                    if (!this.allConversations.ContainsKey(conversation.Oid))
                    {
                        this.AddToAllConversations(conversation);
                    }

                    MessagesListItemViewModel lastConversation = this.Conversations.LastOrDefault();

                    // The item is shown when the page is not full yet or when it is newer than the
                    // oldest visible item, the last one in the list. Example: with a full page
                    // whose last item is 10:00, an 09:55 conversation stays hidden and 10:05 is
                    // shown.
                    if (lastConversation == null || this.Conversations.Count < Constants.NumberOfConversationsPerPage || (this.Conversations.Count >= Constants.NumberOfConversationsPerPage && conversation.LastActivityTimestamp > lastConversation.LastActivityTimestamp))
                    {
                        this.AddToVisibleConversations(conversation);
                    }
                };
            }

            DispatcherHelper.InvokeOnUiThread(action);
        }

        /// <summary>
        /// Attempts to add a conversation to the UI.
        /// </summary>
        /// <param name="conversation">The conversation.</param>
        private void AddToVisibleConversations(Conversation conversation)
        {
            // Conversations still carrying the Unix minimum timestamp have no activity to sort by
            // and are never shown.
            if (!this.conversations.Contains(conversation.Oid) && conversation.LastActivityTimestamp > Common.DateTimeHelper.UnixTimestampMinValue)
            {
                // ResortList is handed to the factory as the item's callback, keyed by
                // conversation id.
                var item = this.messagesListItemViewModelFactory.CreateViewModel(conversation, this.ResortList);

                this.conversations.Insert(this.GetIndexToInsertAt(item), item);

                this.messagesService.UpdateTotalUnreadConversationCount();

                // Recomputed after every insert, so the load-more entry hides once every
                // conversation with a real timestamp is visible.
                MoreConversationsAvailableVisibility = MoreConversationsAvailable ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Adds a conversation to the list of all conversations.
        /// </summary>
        /// <param name="conversation">The conversation.</param>
        private void AddToAllConversations(Conversation conversation)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so callers must pass an
            // Oid not yet stored.
            this.allConversations.Add(conversation.Oid, conversation);

            if (!conversation.IsContactRequest)
            {
                // Contact requests have synthetic ids, so only real conversations register for
                // timestamp updates; each registration stays in the composite until Dispose.
                this.disposables.Add(this.messagesService.RegisterForLastActivityTimestampUpdates(conversation.Oid, this.TryUpdateLastActivityTimestamp));
            }
        }

        private void TryUpdateLastActivityTimestamp(uint conversationOid, DateTime lastActivityTimestamp)
        {
            // Timestamps only move forward: a stored 10:05 ignores an update of 10:03 but takes
            // 10:07. Only the stored model changes here; the visible order is not touched.
            if (this.allConversations.ContainsKey(conversationOid) && this.allConversations[conversationOid].LastActivityTimestamp < lastActivityTimestamp)
            {
                this.allConversations[conversationOid].LastActivityTimestamp = lastActivityTimestamp;
            }
        }

        /// <summary>
        /// A conversation has been updated with a new last item.
        /// </summary>
        /// <param name="conversationKey">The conversation key.</param>
        private void ResortList(uint conversationKey)
        {
            Cyvotra.Common.DispatcherHelper.InvokeOnUiThread(() =>
            {
                MessagesListItemViewModel messagesListItemViewModel;

                // Attempt to move the conversation into the correct position
                if (this.conversations.TryGetByKey(conversationKey, out messagesListItemViewModel))
                {
                    // Remove and reinsert at the correct position
                    this.conversations.Remove(messagesListItemViewModel);
                    this.conversations.Insert(this.GetIndexToInsertAt(messagesListItemViewModel), messagesListItemViewModel);
                }
            });
        }

        /// <summary>
        /// Find the correct insertion point for the given conversation.
        /// </summary>
        /// <param name="conversationToReorder">The conversation to reorder.</param>
        private int GetIndexToInsertAt(MessagesListItemViewModel conversationToReorder)
        {
            // Returns the position of the first item strictly older than the given one, so it
            // lands after items with the same time. Example: visible times 10:05, 10:03, 10:01 and
            // a new 10:03 give index 2; if nothing is older it goes to the end.
            var insertionPoint = this.Conversations.FirstOrDefault(c => c.LastActivityTimestamp < conversationToReorder.LastActivityTimestamp);

            if (insertionPoint == null)
            {
                return this.Conversations.Count;
            }
            else
            {
                return this.Conversations.IndexOf(insertionPoint);
            }
        }
    }
}
