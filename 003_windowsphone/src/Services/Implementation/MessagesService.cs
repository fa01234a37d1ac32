using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Model;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Helpers;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    /// <summary>
    /// The chat service over the engine's conversations: message history, new and changed messages,
    /// sending, read state and unread counts, group conversations and their participants and topic.
    /// </summary>
    /// <remarks>
    /// Actions given to the Register/Observe methods are called on the engine's thread (the view models
    /// move to the UI thread themselves); each registration is ended by disposing what it returns.
    /// </remarks>
    public sealed class MessagesService : IMessagesService, IAsyncLoadStarter, IDisposable
    {
        #region Fields

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("MessagesService");
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        private readonly OneTimeAction startAsyncLoad = new OneTimeAction();

        private readonly IContactsService contactsService;
        private readonly IContactsService nativeContactsService;
        private readonly IAccountService accountService;
        private readonly IConversationRepository conversationRepository;
        private readonly IConversationCollection conversationCollection;
        private readonly IAlertService alertService;

        /// <summary>Guards the observed conversations and the conversation subscriptions.</summary>
        private readonly object observersLock = new object();
        private readonly Dictionary<uint, ConversationObserver> observers = new Dictionary<uint, ConversationObserver>();
        private readonly List<ConversationsSubscription> conversationsSubscriptions = new List<ConversationsSubscription>();

        /// <summary>Guards the messages posted by this service that the engine has not yet reported sent.</summary>
        private readonly object sentMessagesLock = new object();
        private readonly Dictionary<uint, PendingSentMessage> pendingSentMessages = new Dictionary<uint, PendingSentMessage>();
        private readonly Queue<uint> pendingSentOrder = new Queue<uint>();

        private readonly Dictionary<uint, ThreadSafeHashSet<Action<TextMessage>>> newConversationMessageActions = new Dictionary<uint, ThreadSafeHashSet<Action<TextMessage>>>();
        private readonly Dictionary<uint, ThreadSafeHashSet<Action<TextMessage>>> changedConversationMessageActions = new Dictionary<uint, ThreadSafeHashSet<Action<TextMessage>>>();
        private readonly Dictionary<string, ThreadSafeHashSet<Action<TextMessage>>> newContactMessageActions = new Dictionary<string, ThreadSafeHashSet<Action<TextMessage>>>();
        private readonly Dictionary<string, ThreadSafeHashSet<Action<TextMessage>>> changedContactMessageActions = new Dictionary<string, ThreadSafeHashSet<Action<TextMessage>>>();
        private readonly Dictionary<uint, ThreadSafeHashSet<Action<TextMessage>>> conversationChangedActions = new Dictionary<uint, ThreadSafeHashSet<Action<TextMessage>>>();
        private readonly Dictionary<uint, ThreadSafeHashSet<Action<uint, string>>> displayNameChangedActions = new Dictionary<uint, ThreadSafeHashSet<Action<uint, string>>>();
        private readonly Dictionary<uint, ThreadSafeHashSet<Action<uint, int>>> unreadMessageCountActions = new Dictionary<uint, ThreadSafeHashSet<Action<uint, int>>>();
        private readonly Dictionary<uint, ThreadSafeHashSet<Action<uint, DateTime>>> lastActivityTimestampActions = new Dictionary<uint, ThreadSafeHashSet<Action<uint, DateTime>>>();
        private readonly ThreadSafeHashSet<Action> totalUnreadConversationCountActions = new ThreadSafeHashSet<Action>();

        private Action<uint> incomingCallNotificationAction;
        private int unreadMessageCount;
        private bool disposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesService"/> class.
        /// </summary>
        /// <param name="contactsService">The service's contacts.</param>
        /// <param name="nativeContactsService">The phone's address book.</param>
        /// <param name="accountService">The signed-in account.</param>
        /// <param name="conversationRepository">Finds and creates conversations.</param>
        /// <param name="conversationCollection">The conversations of the inbox, as they come and go.</param>
        /// <param name="alertService">The contact requests.</param>
        public MessagesService(
            IContactsService contactsService,
            IContactsService nativeContactsService,
            IAccountService accountService,
            IConversationRepository conversationRepository,
            IConversationCollection conversationCollection,
            IAlertService alertService)
        {
            DebugHelper.TraceEnter();
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(conversationRepository, "conversationRepository");
            VerifyArgument.IsNotNull(conversationCollection, "conversationCollection");
            VerifyArgument.IsNotNull(alertService, "alertService");

            this.contactsService = contactsService;
            this.nativeContactsService = nativeContactsService;
            this.accountService = accountService;
            this.conversationRepository = conversationRepository;
            this.conversationCollection = conversationCollection;
            this.alertService = alertService;

            this.conversationCollection.Added += this.ConversationCollection_Added;
            this.conversationCollection.Removed += this.ConversationCollection_Removed;
            this.delegatedDisposables.Add(() =>
            {
                this.conversationCollection.Added -= this.ConversationCollection_Added;
                this.conversationCollection.Removed -= this.ConversationCollection_Removed;
            });
            this.delegatedDisposables.Add(this.DisposeObservers);

            DebugHelper.TraceExit();
        }

        #endregion

        #region IAsyncLoadStarter

        /// <summary>
        /// Starts fetching the existing conversations (once signed in); they arrive through the conversation collection.
        /// </summary>
        public void StartAsyncLoad()
        {
            this.startAsyncLoad.ExecuteOnce(() =>
            {
                foreach (var conversation in this.conversationCollection)
                {
                    this.Observe(conversation);
                }

                this.conversationCollection.StartObserving();
            });
        }

        #endregion

        #region Existing messages

        /// <summary>
        /// Gets the messages of the conversation at <paramref name="timestamp"/> (message times are whole seconds, so
        /// the caller may not have them all) and up to <paramref name="count"/> older ones, the newest of them,
        /// in chronological order (oldest first).
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="timestamp">Only messages at this time or older are given.</param>
        /// <param name="count">Count of older messages to get; 0 for all.</param>
        /// <returns>Messages.</returns>
        public List<TextMessage> GetExistingMessagesRangeForConversation(uint conversationOid, DateTime timestamp, int count)
        {
            var messages = this.GetExistingMessages(conversationOid, message => message.Timestamp < timestamp, count);
            messages.AddRange(this.GetExistingMessages(conversationOid, message => message.Timestamp == timestamp, 0));
            return messages;
        }

        /// <summary>
        /// Gets the last <paramref name="count"/> messages of the conversation, in chronological order (oldest first).
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="count">Count of messages to get; 0 for all.</param>
        /// <returns>Messages.</returns>
        public List<TextMessage> GetExistingMessagesRangeForConversation(uint conversationOid, int count)
        {
            return this.GetExistingMessages(conversationOid, message => true, count);
        }

        /// <summary>
        /// Gets the last <paramref name="count"/> messages of the one-to-one conversation with a contact,
        /// in chronological order (oldest first); none if there is no such conversation.
        /// </summary>
        /// <param name="contactID">The contact.</param>
        /// <param name="count">Count of messages to get; 0 for all.</param>
        /// <returns>Messages.</returns>
        public List<TextMessage> GetExistingMessagesRangeForContact(string contactID, int count)
        {
            var conversationOid = this.GetConversationOidForContact(contactID);
            return conversationOid == 0
                ? new List<TextMessage>()
                : this.GetExistingMessagesRangeForConversation(conversationOid, count);
        }

        /// <summary>
        /// Gets the number of messages in the conversation.
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <returns>The number of messages.</returns>
        public int GetMessageCountForConversation(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            return conversation == null ? 0 : conversation.GetMessageOidsSince(conversation.CreationTimestamp).Distinct().Count();
        }

        /// <summary>
        /// Gets the latest message of the conversation, for the conversation list.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <returns>The message, or null if the conversation has none.</returns>
        public TextMessage GetConversationPreviewMessageBody(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation == null)
            {
                return null;
            }

            var latest = this.LoadMessages(conversation).FirstOrDefault();
            return latest == null ? null : this.ToTextMessage(conversation, latest);
        }

        #endregion

        #region Registrations

        /// <summary>
        /// Registers for the messages of a conversation: each message as it changes (the conversation list's preview);
        /// the action is called at once with the latest message.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="changedAction">Called with a new or changed message.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable RegisterConversationChangedAsync(uint conversationOid, Action<TextMessage> changedAction)
        {
            VerifyArgument.IsNotNull(changedAction, "changedAction");
            var conversation = this.EnsureObserved(conversationOid);
            var registration = Register(this.conversationChangedActions, conversationOid, changedAction);

            var preview = conversation == null ? null : this.GetConversationPreviewMessageBody(conversationOid);
            if (preview != null)
            {
                changedAction(preview);
            }

            return registration;
        }

        /// <summary>
        /// Registers for the new and changed messages of the one-to-one conversation with a contact
        /// (also one that starts after this call). Messages this service sends are not given as new: their sent action is called.
        /// </summary>
        /// <param name="contactID">Contact id.</param>
        /// <param name="newAction">Called with each new message.</param>
        /// <param name="changedAction">Called with each changed (edited) message.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable RegisterForNewContactMessagesAsync(string contactID, Action<TextMessage> newAction, Action<TextMessage> changedAction)
        {
            VerifyArgument.IsNotNullOrEmpty(contactID, "contactID");
            VerifyArgument.IsNotNull(newAction, "newAction");

            var registrations = new DelegatingDisposable();
            registrations.Add(Register(this.newContactMessageActions, contactID, newAction));
            if (changedAction != null)
            {
                registrations.Add(Register(this.changedContactMessageActions, contactID, changedAction));
            }

            return registrations;
        }

        /// <summary>
        /// Registers for the new and changed messages of a conversation. Messages this service sends are not given as new.
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="newAction">Called with each new message.</param>
        /// <param name="changedAction">Called with each changed (edited) message.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable RegisterForNewConversationMessagesAsync(uint conversationOid, Action<TextMessage> newAction, Action<TextMessage> changedAction)
        {
            VerifyArgument.IsNotNull(newAction, "newAction");
            this.EnsureObserved(conversationOid);

            var registrations = new DelegatingDisposable();
            registrations.Add(Register(this.newConversationMessageActions, conversationOid, newAction));
            if (changedAction != null)
            {
                registrations.Add(Register(this.changedConversationMessageActions, conversationOid, changedAction));
            }

            return registrations;
        }

        /// <summary>
        /// Registers for changes of a conversation's display name (its topic, or its participants' names);
        /// the action is called at once with the present name.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="newAction">Called with the conversation id and the new name.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable GetConversationDisplayNameChangedAsync(uint conversationOid, Action<uint, string> newAction)
        {
            VerifyArgument.IsNotNull(newAction, "newAction");
            var conversation = this.EnsureObserved(conversationOid);
            var registration = Register(this.displayNameChangedActions, conversationOid, newAction);

            if (conversation != null)
            {
                newAction(conversationOid, this.GetConversationDisplayName(conversationOid));
            }

            return registration;
        }

        /// <summary>
        /// Registers for the total unread count (see <see cref="UnreadMessageCount"/>).
        /// </summary>
        /// <param name="updateAction">Called when the count changes.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable RegisterForTotalUnreadConversationCountUpdates(Action updateAction)
        {
            VerifyArgument.IsNotNull(updateAction, "updateAction");
            this.totalUnreadConversationCountActions.Add(updateAction);
            return Disposable.Create(() => this.totalUnreadConversationCountActions.Remove(updateAction));
        }

        /// <summary>
        /// Registers for the unread message count of a conversation; the action is called at once with the present count.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="updateAction">Called with the conversation id and the count.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable RegisterForUnreadMessageCountUpdates(uint conversationOid, Action<uint, int> updateAction)
        {
            VerifyArgument.IsNotNull(updateAction, "updateAction");
            var conversation = this.EnsureObserved(conversationOid);
            var registration = Register(this.unreadMessageCountActions, conversationOid, updateAction);

            if (conversation != null)
            {
                updateAction(conversationOid, (int)conversation.UnconsumedNormalMessageCount);
            }

            return registration;
        }

        /// <summary>
        /// Registers for the last activity time of a conversation.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="updateAction">Called with the conversation id and the time.</param>
        /// <returns>Ends the registration.</returns>
        public IDisposable RegisterForLastActivityTimestampUpdates(uint conversationOid, Action<uint, DateTime> updateAction)
        {
            VerifyArgument.IsNotNull(updateAction, "updateAction");
            this.EnsureObserved(conversationOid);
            return Register(this.lastActivityTimestampActions, conversationOid, updateAction);
        }

        /// <summary>
        /// Observes the conversations: those known now, those that start later, and their changes
        /// (new messages, name, participants; a conversation left comes with HasLeft).
        /// </summary>
        /// <param name="existingAction">Called at once with the conversations known now.</param>
        /// <param name="newAction">Called with each conversation that starts later.</param>
        /// <param name="updatedAction">Called with a conversation that changed.</param>
        /// <returns>Ends the observation.</returns>
        public IDisposable ObserveConversationsAsync(Action<IEnumerable<Conversation>> existingAction, Action<Conversation> newAction, Action<Conversation> updatedAction)
        {
            VerifyArgument.IsNotNull(existingAction, "existingAction");

            foreach (var conversation in this.conversationCollection)
            {
                this.Observe(conversation);
            }

            var subscription = new ConversationsSubscription(newAction, updatedAction);
            List<IConversationFacade> existing;
            lock (this.observersLock)
            {
                existing = this.observers.Values.Select(observer => observer.Conversation).ToList();
                this.conversationsSubscriptions.Add(subscription);
                foreach (var conversation in existing)
                {
                    subscription.Announced.Add(conversation.Oid);
                }
            }

            existingAction(existing.Select(this.TryToConversation).Where(IsListed).ToList());

            return Disposable.Create(() =>
            {
                lock (this.observersLock)
                {
                    this.conversationsSubscriptions.Remove(subscription);
                }
            });
        }

        /// <summary>
        /// Sets the action called when a call starts in a group conversation (ringing for me).
        /// </summary>
        /// <param name="callNotificationAction">Called with the conversation id.</param>
        /// <returns>Removes the action.</returns>
        public IDisposable SetIncomingCallNotificationAction(Action<uint> callNotificationAction)
        {
            this.incomingCallNotificationAction = callNotificationAction;
            return Disposable.Create(() =>
            {
                if (this.incomingCallNotificationAction == callNotificationAction)
                {
                    this.incomingCallNotificationAction = null;
                }
            });
        }

        #endregion

        #region Conversations

        /// <summary>
        /// Gets the conversation's display name.
        /// </summary>
        /// <param name="conversationOid">The conversation oid.</param>
        /// <returns>Display name of the conversation (empty if unknown).</returns>
        public string GetConversationDisplayName(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            return conversation == null ? string.Empty : conversation.DisplayName ?? string.Empty;
        }

        /// <summary>
        /// Gets the identities of the other participants of a conversation.
        /// </summary>
        /// <param name="conversationOid">The conversation oid.</param>
        /// <returns>The identities.</returns>
        public List<string> GetConversationParticipants(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            return conversation == null ? new List<string>() : ParticipantIdentities(conversation);
        }

        /// <summary>
        /// Gets the time up to which the conversation's messages are read.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <returns>The time.</returns>
        public DateTime GetConversationConsumptionHorizon(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            return conversation == null ? DateTimeHelper.UnixTimestampMinValue : conversation.ConsumedHorizon;
        }

        /// <summary>
        /// Gets the one-to-one conversation with a contact.
        /// </summary>
        /// <param name="contactID">The contact ID.</param>
        /// <returns>The conversation OID or 0, if conversation does not exist.</returns>
        public uint GetConversationOidForContact(string contactID)
        {
            if (string.IsNullOrEmpty(contactID))
            {
                return 0;
            }

            var conversation = this.FindDialogWith(contactID);
            return conversation == null ? 0 : conversation.Oid;
        }

        /// <summary>
        /// Creates a group conversation with the given participants.
        /// </summary>
        /// <param name="participantIds">The participants (the signed-in user is left out).</param>
        /// <returns>The conversation id, or 0 if it could not be created.</returns>
        public uint CreateGroupConversation(string[] participantIds)
        {
            VerifyArgument.IsNotNull(participantIds, "participantIds");

            var conversation = this.conversationRepository.CreateGroupConversation(this.WithoutMe(participantIds));
            return this.ObservedOid(conversation);
        }

        /// <summary>
        /// Creates a group conversation from the one-to-one conversation with a contact and more participants.
        /// </summary>
        /// <param name="oneToOneConversationWithContactId">The contact of the one-to-one conversation.</param>
        /// <param name="addedParticipantIds">The participants to add.</param>
        /// <returns>The ID of the group conversation, or 0 if it could not be created.</returns>
        public uint CreateGroupConversationFromOneToOne(string oneToOneConversationWithContactId, string[] addedParticipantIds)
        {
            VerifyArgument.IsNotNullOrEmpty(oneToOneConversationWithContactId, "oneToOneConversationWithContactId");
            VerifyArgument.IsNotNull(addedParticipantIds, "addedParticipantIds");

            var conversation = this.conversationRepository.CreateGroupConversationFromOneToOne(
                oneToOneConversationWithContactId, this.WithoutMe(addedParticipantIds));
            if (conversation != null && !(conversation is NullConversationFacade))
            {
                conversation.IsUpgradedFromOneToOne = true;
            }

            return this.ObservedOid(conversation);
        }

        /// <summary>
        /// Adds participants to a group conversation.
        /// </summary>
        /// <param name="groupConversationId">Conversation Id.</param>
        /// <param name="participantIdsToAdd">Participants to add.</param>
        public void AddParticipantsToGroupConversation(uint groupConversationId, IEnumerable<string> participantIdsToAdd)
        {
            VerifyArgument.IsNotNull(participantIdsToAdd, "participantIdsToAdd");

            var conversation = this.TryGetConversation(groupConversationId);
            var identities = this.WithoutMe(participantIdsToAdd.ToArray());
            if (conversation != null && identities.Length > 0)
            {
                conversation.AddConsumers(identities);
            }
        }

        /// <summary>
        /// Sets the topic of a group conversation.
        /// </summary>
        /// <param name="conversationOid">Conversation Id.</param>
        /// <param name="topic">Topic.</param>
        public void SetTopic(uint conversationOid, string topic)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation != null)
            {
                conversation.SetTopic(topic ?? string.Empty);
            }
        }

        /// <summary>
        /// Leaves a conversation; observers get it with HasLeft.
        /// </summary>
        /// <param name="conversationOid">Conversation Id.</param>
        public void LeaveConversation(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation != null && !conversation.IsRetired)
            {
                conversation.RetireFrom();
            }
        }

        /// <summary>
        /// Tells whether a contact is one of the phone's address book.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <returns>True for a contact of the address book.</returns>
        public bool IsNativeContact(string contactId)
        {
            return !string.IsNullOrEmpty(contactId) && this.nativeContactsService.IsContactKnownToService(contactId);
        }

        #endregion

        #region Sending

        /// <summary>
        /// Sends a message to the one-to-one conversation with a contact (started if there is none).
        /// </summary>
        /// <param name="message">The message; its id, conversation and author are filled in, and it stops pending once sent.</param>
        /// <param name="receiverID">Contact ID to send to.</param>
        /// <param name="sentAction">Called with the message once the engine has sent it.</param>
        public void SendMessageOneToOneAsync(TextMessage message, string receiverID, Action<TextMessage> sentAction)
        {
            VerifyArgument.IsNotNull(message, "message");
            VerifyArgument.IsNotNullOrEmpty(receiverID, "receiverID");
            VerifyArgument.IsNotNull(sentAction, "sentAction");

            var conversation = this.FindDialogWith(receiverID) ?? this.conversationRepository.GetByParticipantIdentities(new[] { receiverID });
            this.Send(conversation, message, sentAction);
        }

        /// <summary>
        /// Sends a message to a group conversation.
        /// </summary>
        /// <param name="message">The message; its id, conversation and author are filled in, and it stops pending once sent.</param>
        /// <param name="conversationOid">Conversation Id to send to.</param>
        /// <param name="sentAction">Called with the message once the engine has sent it.</param>
        public void SendMessageToGroupAsync(TextMessage message, uint conversationOid, Action<TextMessage> sentAction)
        {
            VerifyArgument.IsNotNull(message, "message");
            VerifyArgument.IsNotNull(sentAction, "sentAction");

            this.Send(this.TryGetConversation(conversationOid), message, sentAction);
        }

        #endregion

        #region Read state and unread counts

        /// <summary>
        /// Marks every message of the conversation read.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        public void TrySetAllMessagesToRead(uint conversationOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation == null)
            {
                return;
            }

            var horizon = conversation.LastActivityTimestamp;
            var latest = this.LoadMessages(conversation).FirstOrDefault();
            if (latest != null && latest.Timestamp > horizon)
            {
                horizon = latest.Timestamp;
            }

            this.TrySetConsumedHorizon(conversation, horizon, conversation.UnconsumedNormalMessageCount > 0);
        }

        /// <summary>
        /// Marks a message read, with those before it.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="messageOid">The message id.</param>
        public void TrySetMessageToRead(uint conversationOid, uint messageOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation == null)
            {
                return;
            }

            var message = conversation.GetMessageByOid(messageOid);
            if (message != null && !(message is NullMessageFacade))
            {
                this.TrySetConsumedHorizon(conversation, message.Timestamp, false);
            }
        }

        /// <summary>
        /// Gets the total unread count: conversations with unread messages, and contact requests.
        /// </summary>
        public int UnreadMessageCount
        {
            get { return this.unreadMessageCount; }
        }

        /// <summary>
        /// Counts <see cref="UnreadMessageCount"/> again and tells the registered actions.
        /// </summary>
        public void UpdateTotalUnreadConversationCount()
        {
            List<IConversationFacade> conversations;
            lock (this.observersLock)
            {
                conversations = this.observers.Values.Select(observer => observer.Conversation).ToList();
            }

            int count = 0;
            foreach (var conversation in conversations)
            {
                try
                {
                    if (!conversation.IsRetired && conversation.UnconsumedNormalMessageCount > 0 && !this.IsContactRequestDialog(conversation))
                    {
                        count++;
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }

            count += this.alertService.NumberOfActiveContactRequests;
            this.unreadMessageCount = count;
            this.totalUnreadConversationCountActions.ToReadOnlyCollection().ForEach(action => action());
        }

        #endregion

        #region Voicemail

        /// <summary>
        /// Plays a voice mail message.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="messageOid">The message id.</param>
        /// <returns>True if playing started.</returns>
        public bool PlayVoicemailMessage(uint conversationOid, uint messageOid)
        {
            var voicemail = this.GetVoicemail(conversationOid, messageOid);
            return voicemail != null && voicemail.StartPlayback();
        }

        /// <summary>
        /// Stops playing a voice mail message.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="messageOid">The message id.</param>
        /// <returns>True if playing stopped.</returns>
        public bool StopVoicemailMessage(uint conversationOid, uint messageOid)
        {
            var voicemail = this.GetVoicemail(conversationOid, messageOid);
            return voicemail != null && voicemail.StopPlayback();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Ends every registration and stops observing the conversations.
        /// </summary>
        public void Dispose()
        {
            DebugHelper.TraceEnter();
            if (this.disposeGuard.CanDispose)
            {
                this.delegatedDisposables.Dispose();
            }

            DebugHelper.TraceExit();
        }

        #endregion

        #region Private: conversations

        private static IDisposable Register<TKey, TAction>(Dictionary<TKey, ThreadSafeHashSet<TAction>> actions, TKey key, TAction action)
        {
            lock (actions)
            {
                actions.GetOrCreate(key).Add(action);
            }

            return Disposable.Create(() =>
            {
                lock (actions)
                {
                    actions.RemoveHashSetValueAndClearIfEmpty(key, action);
                }
            });
        }

        private static List<TAction> ActionsOf<TKey, TAction>(Dictionary<TKey, ThreadSafeHashSet<TAction>> actions, TKey key)
        {
            if (key == null)
            {
                return new List<TAction>();
            }

            lock (actions)
            {
                ThreadSafeHashSet<TAction> set;
                return actions.TryGetValue(key, out set) ? set.ToReadOnlyCollection().ToList() : new List<TAction>();
            }
        }

        private static List<string> ParticipantIdentities(IConversationFacade conversation)
        {
            return conversation.Participants.Select(participant => participant.Identity).Where(identity => !string.IsNullOrEmpty(identity)).ToList();
        }

        private static bool IsListed(Conversation conversation)
        {
            return conversation != null && !conversation.HasLeft && (!conversation.IsDialog || conversation.Participants.Count > 0);
        }

        private IConversationFacade TryGetConversation(uint conversationOid)
        {
            if (conversationOid == 0)
            {
                return null;
            }

            try
            {
                var conversation = this.conversationRepository.GetByOid(conversationOid);
                if (conversation == null || conversation is NullConversationFacade)
                {
                    return null;
                }

                this.Observe(conversation);
                return conversation;
            }
            catch (InvalidOperationException ex)
            {
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
                return null;
            }
        }

        private IConversationFacade EnsureObserved(uint conversationOid)
        {
            return this.TryGetConversation(conversationOid);
        }

        private uint ObservedOid(IConversationFacade conversation)
        {
            if (conversation == null || conversation is NullConversationFacade)
            {
                return 0;
            }

            this.Observe(conversation);
            return conversation.Oid;
        }

        private IConversationFacade FindDialogWith(string contactId)
        {
            foreach (var conversation in this.conversationCollection)
            {
                try
                {
                    if (!(conversation is NullConversationFacade) && !conversation.IsRetired && conversation.Dialog
                        && conversation.Participants.Any(participant => participant.Identity == contactId))
                    {
                        this.Observe(conversation);
                        return conversation;
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }

            return null;
        }

        private string[] WithoutMe(string[] identities)
        {
            var me = this.MyIdentity();
            return identities.Where(identity => !string.IsNullOrEmpty(identity) && identity != me).Distinct().ToArray();
        }

        private string MyIdentity()
        {
            try
            {
                return this.accountService.GetUserName();
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
                return null;
            }
        }

        private bool IsContactRequestDialog(IConversationFacade conversation)
        {
            if (!conversation.Dialog)
            {
                return false;
            }

            var other = conversation.Participants.Select(participant => participant.Identity).FirstOrDefault();
            return other != null && this.alertService.IsWaitingForRequestAuthorization(other);
        }

        private Conversation TryToConversation(IConversationFacade conversation)
        {
            try
            {
                var model = new Conversation
                {
                    Oid = conversation.Oid,
                    HasLeft = conversation.IsRetired,
                    DisplayName = conversation.DisplayName,
                    IsDialog = conversation.Dialog,
                    LastActivityTimestamp = conversation.LastActivityTimestamp
                };
                model.Participants.AddRange(ParticipantIdentities(conversation));
                if (string.IsNullOrEmpty(model.DisplayName))
                {
                    model.DisplayName = string.Join(", ", model.Participants.Select(this.DisplayNameOf));
                }

                return model;
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
        }

        private string DisplayNameOf(string identity)
        {
            try
            {
                var name = this.contactsService.GetDisplayName(identity);
                return string.IsNullOrEmpty(name) ? identity : name;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
                return identity;
            }
        }

        private void Observe(IConversationFacade conversation)
        {
            if (conversation == null || conversation is NullConversationFacade)
            {
                return;
            }

            List<ConversationsSubscription> toAnnounce;
            lock (this.observersLock)
            {
                if (this.disposed || this.observers.ContainsKey(conversation.Oid))
                {
                    return;
                }

                this.observers.Add(conversation.Oid, new ConversationObserver(this, conversation));
                toAnnounce = this.conversationsSubscriptions.Where(subscription => subscription.Announced.Add(conversation.Oid)).ToList();
            }

            if (toAnnounce.Count > 0)
            {
                var model = this.TryToConversation(conversation);
                if (IsListed(model))
                {
                    toAnnounce.Where(subscription => subscription.NewAction != null).ForEach(subscription => subscription.NewAction(model));
                }
            }

            this.DeliverToWaitingContactRegistrations(conversation);
            this.UpdateTotalUnreadConversationCount();
        }

        /// <summary>
        /// A one-to-one conversation that was not known when a contact's messages were registered for brings its
        /// messages (the engine may post them before the conversation reaches this service): they are new to those registrations.
        /// </summary>
        private void DeliverToWaitingContactRegistrations(IConversationFacade conversation)
        {
            ConversationObserver observer;
            lock (this.observersLock)
            {
                if (!this.observers.TryGetValue(conversation.Oid, out observer))
                {
                    return;
                }
            }

            try
            {
                if (!conversation.Dialog)
                {
                    return;
                }

                var contactId = ParticipantIdentities(conversation).FirstOrDefault();
                var actions = ActionsOf(this.newContactMessageActions, contactId);
                if (actions.Count == 0)
                {
                    return;
                }

                var messages = this.LoadMessages(conversation);
                messages.Reverse();
                foreach (var message in messages)
                {
                    if (!this.IsPendingSent(message.Oid) && observer.MarkSeen(message.Oid))
                    {
                        var textMessage = this.ToTextMessage(conversation, message);
                        actions.ForEach(action => action(textMessage));
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void NotifyConversationUpdated(IConversationFacade conversation, bool hasLeft)
        {
            List<ConversationsSubscription> announced;
            List<ConversationsSubscription> toAnnounce;
            lock (this.observersLock)
            {
                announced = this.conversationsSubscriptions.Where(subscription => subscription.Announced.Contains(conversation.Oid)).ToList();
                toAnnounce = hasLeft
                    ? new List<ConversationsSubscription>()
                    : this.conversationsSubscriptions.Where(subscription => subscription.Announced.Add(conversation.Oid)).ToList();
            }

            var model = this.TryToConversation(conversation);
            if (model == null)
            {
                return;
            }

            model.HasLeft = model.HasLeft || hasLeft;
            announced.Where(subscription => subscription.UpdatedAction != null).ForEach(subscription => subscription.UpdatedAction(model));
            if (IsListed(model))
            {
                toAnnounce.Where(subscription => subscription.NewAction != null).ForEach(subscription => subscription.NewAction(model));
            }
        }

        private void ConversationCollection_Added(object sender, ConversationsChangedEventArgs e)
        {
            try
            {
                this.Observe(e.Conversation);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
        }

        private void ConversationCollection_Removed(object sender, ConversationsChangedEventArgs e)
        {
            try
            {
                ConversationObserver observer;
                lock (this.observersLock)
                {
                    if (this.observers.TryGetValue(e.Conversation.Oid, out observer))
                    {
                        this.observers.Remove(e.Conversation.Oid);
                    }
                }

                if (observer != null)
                {
                    observer.Dispose();
                    this.NotifyConversationUpdated(e.Conversation, true);
                    this.UpdateTotalUnreadConversationCount();
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
        }

        private void DisposeObservers()
        {
            List<ConversationObserver> toDispose;
            lock (this.observersLock)
            {
                this.disposed = true;
                toDispose = this.observers.Values.ToList();
                this.observers.Clear();
                this.conversationsSubscriptions.Clear();
            }

            toDispose.ForEach(observer => observer.Dispose());
        }

        #endregion

        #region Private: messages

        private List<TextMessage> GetExistingMessages(uint conversationOid, Func<IMessageFacade, bool> filter, int count)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation == null)
            {
                return new List<TextMessage>();
            }

            var messages = this.LoadMessages(conversation).Where(filter);
            if (count > 0)
            {
                messages = messages.Take(count);
            }

            return messages.Reverse().Select(message => this.ToTextMessage(conversation, message)).ToList();
        }

        /// <summary>
        /// Loads every message of a conversation (blocked-user notices left out), newest first.
        /// </summary>
        private List<IMessageFacade> LoadMessages(IConversationFacade conversation)
        {
            var messages = new List<IMessageFacade>();
            new ExistingMessagesLoader().LoadMessageHistory(0, conversation, messages);
            lock (messages.SyncRoot())
            {
                return messages.Where(message => !(message is NullMessageFacade)).ToList();
            }
        }

        private TextMessage ToTextMessage(IConversationFacade conversation, IMessageFacade message)
        {
            var textMessage = new TextMessage
            {
                MessageOid = message.Oid,
                ConversationOid = conversation.Oid,
                Timestamp = message.Timestamp,
                Author = message.AuthorID,
                AuthorDisplayName = message.AuthorDisplayName,
                Parameter = message.Parameter
            };

            if (string.IsNullOrEmpty(textMessage.AuthorDisplayName) && !string.IsNullOrEmpty(textMessage.Author))
            {
                textMessage.AuthorDisplayName = this.DisplayNameOf(textMessage.Author);
            }

            textMessage.AuthorFullName = textMessage.AuthorDisplayName;
            textMessage.Identities.AddRange((message.Identities ?? new string[0]).Where(identity => !string.IsNullOrEmpty(identity)));
            textMessage.InlineMessageType = this.InlineMessageTypeOf(message);
            textMessage.IsInlineMessage = textMessage.InlineMessageType != InlineMessageType.None;
            textMessage.Text = message.TextAsXml ?? string.Empty;
            textMessage.IsEdited = message.EditTimestamp > DateTimeHelper.UnixTimestampMinValue;
            textMessage.IsPending = message.SendingStatus == MessageSendingStatus.Sending;

            if (message.Type == MessageType.LiveSessionEnded)
            {
                textMessage.Duration = TimeSpan.FromSeconds(message.Parameter);
            }
            else if (message.Type == MessageType.VoicemailPosted && message.Voicemail != null)
            {
                textMessage.Duration = message.Voicemail.Duration;
            }

            return textMessage;
        }

        private InlineMessageType InlineMessageTypeOf(IMessageFacade message)
        {
            bool byMe = message.AuthorID == this.MyIdentity();
            switch (message.Type)
            {
                case MessageType.UsersAddedToConference:
                    return message.Identities != null && message.Identities.Count(identity => !string.IsNullOrEmpty(identity)) > 1
                        ? InlineMessageType.ParticipantsAdded
                        : InlineMessageType.ParticipantAdded;
                case MessageType.UserLeftConference:
                    return InlineMessageType.ParticipantLeft;
                case MessageType.UserKickedFromConference:
                    return InlineMessageType.ParticipantRemoved;
                case MessageType.NewConferenceSpawned:
                    return InlineMessageType.NewGroupConversationStarted;
                case MessageType.ConferenceMetadataChanged:
                    return InlineMessageType.NewTopicSet;
                case MessageType.UserPostedThirdPersonMessage:
                    return InlineMessageType.ThirdPersonMessage;
                case MessageType.UserGrantedAuthorisation:
                    return InlineMessageType.ContactRequestAccepted;
                case MessageType.UserBlocked:
                    return InlineMessageType.UserBlocked;
                case MessageType.VoicemailPosted:
                    return InlineMessageType.Voicemail;
                case MessageType.VideoMessagePosted:
                    return InlineMessageType.VideoMessagePosted;
                case MessageType.BirthdayNotification:
                    return InlineMessageType.BirthdayNotification;
                case MessageType.LiveSessionStarted:
                    return byMe ? InlineMessageType.OutgoingCallStarted : InlineMessageType.IncomingCallStarted;
                case MessageType.LiveSessionEnded:
                    return this.CallEndedTypeOf(message, byMe);
                default:
                    return InlineMessageType.None;
            }
        }

        private InlineMessageType CallEndedTypeOf(IMessageFacade message, bool byMe)
        {
            switch (message.LeaveReason)
            {
                case LeaveReason.None:
                case LeaveReason.Manual:
                    return message.Parameter == 0 && !byMe
                        ? InlineMessageType.MissedCall
                        : (byMe ? InlineMessageType.OutgoingCallEnded : InlineMessageType.IncomingCallEnded);
                case LeaveReason.NoAnswer:
                case LeaveReason.Busy:
                    return byMe ? InlineMessageType.CallFailedNoAnswer : InlineMessageType.MissedCall;
                default:
                    return InlineMessageType.CallFailedOther;
            }
        }

        private IVoicemailFacade GetVoicemail(uint conversationOid, uint messageOid)
        {
            var conversation = this.TryGetConversation(conversationOid);
            if (conversation == null)
            {
                return null;
            }

            var message = conversation.GetMessageByOid(messageOid);
            return message == null || message is NullMessageFacade ? null : message.Voicemail;
        }

        private void TrySetConsumedHorizon(IConversationFacade conversation, DateTime horizon, bool force)
        {
            try
            {
                if (force || horizon > conversation.ConsumedHorizon)
                {
                    conversation.ConsumedHorizon = horizon;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
            }
        }

        private void Send(IConversationFacade conversation, TextMessage message, Action<TextMessage> sentAction)
        {
            if (conversation == null || conversation is NullConversationFacade)
            {
                return;
            }

            this.Observe(conversation);
            message.ConversationOid = conversation.Oid;
            message.Author = this.MyIdentity();

            uint oid;
            lock (this.sentMessagesLock)
            {
                oid = conversation.PostTextMessage(message.Text ?? string.Empty);
                if (oid == 0)
                {
                    return;
                }

                message.MessageOid = oid;
                this.pendingSentMessages[oid] = new PendingSentMessage(conversation, new SentTextMessageAction(message, sentAction));
                this.pendingSentOrder.Enqueue(oid);
            }

            var facade = conversation.GetMessageByOid(oid);
            if (facade != null && !(facade is NullMessageFacade))
            {
                EventHandler handler = null;
                handler = (sender, e) =>
                {
                    if (facade.SendingStatus != MessageSendingStatus.Sending)
                    {
                        facade.SendingStatusChanged -= handler;
                    }

                    this.ProcessSentMessages();
                };
                facade.SendingStatusChanged += handler;
            }

            this.ProcessSentMessages();
        }

        /// <summary>
        /// Calls, in the order they were posted, the sent actions of the messages the engine no longer reports sending.
        /// </summary>
        private void ProcessSentMessages()
        {
            var done = new List<KeyValuePair<PendingSentMessage, IMessageFacade>>();
            lock (this.sentMessagesLock)
            {
                while (this.pendingSentOrder.Count > 0)
                {
                    var oid = this.pendingSentOrder.Peek();
                    var pending = this.pendingSentMessages[oid];
                    var facade = pending.Conversation.GetMessageByOid(oid);
                    if (facade != null && !(facade is NullMessageFacade) && facade.SendingStatus == MessageSendingStatus.Sending)
                    {
                        break;
                    }

                    this.pendingSentOrder.Dequeue();
                    this.pendingSentMessages.Remove(oid);
                    done.Add(new KeyValuePair<PendingSentMessage, IMessageFacade>(pending, facade));
                }
            }

            foreach (var item in done)
            {
                var message = item.Key.Action.Message;
                var facade = item.Value;
                if (facade == null || facade is NullMessageFacade || facade.SendingStatus != MessageSendingStatus.Sent)
                {
                    continue;
                }

                message.Timestamp = facade.Timestamp;
                message.IsPending = false;
                item.Key.Action.SentAction(message);
                ActionsOf(this.conversationChangedActions, message.ConversationOid).ForEach(action => action(message));
            }
        }

        private bool IsPendingSent(uint messageOid)
        {
            lock (this.sentMessagesLock)
            {
                return this.pendingSentMessages.ContainsKey(messageOid);
            }
        }

        private void OnMessage(ConversationObserver observer, uint messageOid)
        {
            var conversation = observer.Conversation;
            if (this.IsPendingSent(messageOid))
            {
                observer.MarkSeen(messageOid);
                this.ProcessSentMessages();
                return;
            }

            var message = conversation.GetMessageByOid(messageOid);
            if (message == null || message is NullMessageFacade || message.Type == MessageType.UserBlocked)
            {
                return;
            }

            bool isNew = observer.MarkSeen(messageOid);
            var textMessage = this.ToTextMessage(conversation, message);
            var contactId = conversation.Dialog ? ParticipantIdentities(conversation).FirstOrDefault() : null;

            if (isNew)
            {
                message.Edited += (sender, e) => this.OnMessageEdited(observer, messageOid);
                ActionsOf(this.newConversationMessageActions, conversation.Oid)
                    .Union(ActionsOf(this.newContactMessageActions, contactId))
                    .ToList()
                    .ForEach(action => action(textMessage));
            }
            else
            {
                this.NotifyMessageChanged(conversation, contactId, textMessage);
            }

            ActionsOf(this.conversationChangedActions, conversation.Oid).ForEach(action => action(textMessage));

            var notify = this.incomingCallNotificationAction;
            if (isNew && notify != null && message.Type == MessageType.LiveSessionStarted && !conversation.Dialog
                && message.AuthorID != this.MyIdentity() && conversation.CallStatus == LocalLiveStatus.RingingForMe)
            {
                notify(conversation.Oid);
            }
        }

        private void OnMessageEdited(ConversationObserver observer, uint messageOid)
        {
            var conversation = observer.Conversation;
            var message = conversation.GetMessageByOid(messageOid);
            if (message == null || message is NullMessageFacade)
            {
                return;
            }

            var contactId = conversation.Dialog ? ParticipantIdentities(conversation).FirstOrDefault() : null;
            this.NotifyMessageChanged(conversation, contactId, this.ToTextMessage(conversation, message));
        }

        private void NotifyMessageChanged(IConversationFacade conversation, string contactId, TextMessage textMessage)
        {
            ActionsOf(this.changedConversationMessageActions, conversation.Oid)
                .Union(ActionsOf(this.changedContactMessageActions, contactId))
                .ToList()
                .ForEach(action => action(textMessage));
        }

        private void OnUnreadCountChanged(IConversationFacade conversation)
        {
            int count = (int)conversation.UnconsumedNormalMessageCount;
            ActionsOf(this.unreadMessageCountActions, conversation.Oid).ForEach(action => action(conversation.Oid, count));
            this.UpdateTotalUnreadConversationCount();
        }

        #endregion

        #region Nested types

        /// <summary>
        /// A message posted by this service that waits for the engine to send it.
        /// </summary>
        private sealed class PendingSentMessage
        {
            public PendingSentMessage(IConversationFacade conversation, SentTextMessageAction action)
            {
                this.Conversation = conversation;
                this.Action = action;
            }

            public IConversationFacade Conversation { get; private set; }

            public SentTextMessageAction Action { get; private set; }
        }

        /// <summary>
        /// One observer of <see cref="ObserveConversationsAsync"/>, with the conversations it has been given.
        /// </summary>
        private sealed class ConversationsSubscription
        {
            public ConversationsSubscription(Action<Conversation> newAction, Action<Conversation> updatedAction)
            {
                this.NewAction = newAction;
                this.UpdatedAction = updatedAction;
                this.Announced = new System.Collections.Generic.HashSet<uint>();
            }

            public Action<Conversation> NewAction { get; private set; }

            public Action<Conversation> UpdatedAction { get; private set; }

            public System.Collections.Generic.HashSet<uint> Announced { get; private set; }
        }

        /// <summary>
        /// Listens to one conversation's events for the service.
        /// </summary>
        private sealed class ConversationObserver : IDisposable
        {
            private readonly MessagesService service;
            private readonly DelegatingDisposable handlers = new DelegatingDisposable();
            private readonly System.Collections.Generic.HashSet<uint> seenMessages = new System.Collections.Generic.HashSet<uint>();

            public ConversationObserver(MessagesService service, IConversationFacade conversation)
            {
                this.service = service;
                this.Conversation = conversation;

                EventHandler<MessageEventArgs> messageChanged = (sender, e) => this.Guard(() => this.service.OnMessage(this, e.MessageOid));
                EventHandler<ConversationDisplayNameChangeArgs> displayNameChanged = (sender, e) => this.Guard(() =>
                {
                    ActionsOf(this.service.displayNameChangedActions, conversation.Oid).ForEach(action => action(conversation.Oid, e.DisplayName));
                    this.service.NotifyConversationUpdated(conversation, false);
                });
                EventHandler<LastActivityTimestampChangedEventArgs> lastActivityChanged = (sender, e) => this.Guard(() =>
                {
                    ActionsOf(this.service.lastActivityTimestampActions, conversation.Oid).ForEach(action => action(conversation.Oid, e.LastActivityTimestamp));
                    this.service.NotifyConversationUpdated(conversation, false);
                });
                EventHandler unreadChanged = (sender, e) => this.Guard(() => this.service.OnUnreadCountChanged(conversation));
                EventHandler retired = (sender, e) => this.Guard(() =>
                {
                    this.service.NotifyConversationUpdated(conversation, true);
                    this.service.UpdateTotalUnreadConversationCount();
                });
                EventHandler participantsChanged = (sender, e) => this.Guard(() => this.service.NotifyConversationUpdated(conversation, false));

                conversation.MessageChanged += messageChanged;
                conversation.DisplayNameChanged += displayNameChanged;
                conversation.LastActivityTimestampChanged += lastActivityChanged;
                conversation.UnconsumedMessageCountChanged += unreadChanged;
                conversation.ConsumptionHorizonChanged += unreadChanged;
                conversation.Retired += retired;
                conversation.ParticipantListChanged += participantsChanged;
                this.handlers.Add(() =>
                {
                    conversation.MessageChanged -= messageChanged;
                    conversation.DisplayNameChanged -= displayNameChanged;
                    conversation.LastActivityTimestampChanged -= lastActivityChanged;
                    conversation.UnconsumedMessageCountChanged -= unreadChanged;
                    conversation.ConsumptionHorizonChanged -= unreadChanged;
                    conversation.Retired -= retired;
                    conversation.ParticipantListChanged -= participantsChanged;
                });
            }

            public IConversationFacade Conversation { get; private set; }

            /// <summary>
            /// Records that a message has been seen.
            /// </summary>
            /// <returns>True if it was not seen before.</returns>
            public bool MarkSeen(uint messageOid)
            {
                lock (this.seenMessages)
                {
                    return this.seenMessages.Add(messageOid);
                }
            }

            public void Dispose()
            {
                this.handlers.Dispose();
            }

            private void Guard(Action action)
            {
                try
                {
                    action();
                }
                catch (ObjectDisposedException)
                {
                    // The conversation was disposed (signed out) while its event was on the way.
                }
                catch (Exception ex)
                {
                    ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                    throw;
                }
            }
        }

        #endregion
    }
}
