namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Resources;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    /// <summary>
    /// Base of the chat view models (one-to-one and group): loads the conversation's history, shows the sent and
    /// received messages in time order, sends what the user typed, marks the messages read while the chat is seen
    /// and loads older messages on demand.
    /// </summary>
    public abstract class ChatViewModelBase : ViewModelBase, IChat, IDisposable
    {
        private readonly IAccountService accountService;
        private readonly IMessagesService messagesService;
        private readonly IContactsService contactsService;
        private readonly ITextMessageViewModelFactory textMessageViewModelFactory;
        private readonly IStateManager stateManager;
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ChatViewModelBase");
        private readonly ObservableKeyCollection<uint, TextMessageViewModel> boundMessages;
        private readonly List<TextMessageViewModel> pendingMessages = new List<TextMessageViewModel>();
        private readonly List<Action<TextMessageViewModel>> newMessageActions = new List<Action<TextMessageViewModel>>();

        private IDisposable messagesSubscription;
        private ICommand sendNewMessageCommand;
        private ICommand loadMoreMessagesCommand;
        private bool isChatBoxVisible;
        private bool shouldSetMessagesToRead;
        private bool isSIPVisible;
        private bool isLandscape;
        private Visibility haveMoreMessagesIndicatorVisibility = Visibility.Collapsed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatViewModelBase"/> class. Designer only.
        /// </summary>
        protected ChatViewModelBase()
        {
            this.boundMessages = new ObservableKeyCollection<uint, TextMessageViewModel>(this.KeyOf);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatViewModelBase"/> class.
        /// </summary>
        /// <param name="accountService">The account service.</param>
        /// <param name="messagesService">The messages service.</param>
        /// <param name="contactsService">The contacts service.</param>
        /// <param name="textMessageViewModelFactory">The text message view model factory.</param>
        /// <param name="stateManager">The state manager of the conversation.</param>
        protected ChatViewModelBase(IAccountService accountService, IMessagesService messagesService, IContactsService contactsService, ITextMessageViewModelFactory textMessageViewModelFactory, IStateManager stateManager)
        {
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            VerifyArgument.IsNotNull(stateManager, "stateManager");

            this.boundMessages = new ObservableKeyCollection<uint, TextMessageViewModel>(this.KeyOf);
            this.accountService = accountService;
            this.messagesService = messagesService;
            this.contactsService = contactsService;
            this.textMessageViewModelFactory = textMessageViewModelFactory;
            this.stateManager = stateManager;

            // Both landscape states use the same handler. Dispose unsubscribes these same
            // delegates.
            this.stateManager.Subscribe(this, ConversationState.OrientationPortrait, this.OnPortrait);
            this.stateManager.Subscribe(this, ConversationState.OrientationLandscapeLeft, this.OnLandscape);
            this.stateManager.Subscribe(this, ConversationState.OrientationLandscapeRight, this.OnLandscape);
        }

        /// <summary>
        /// Gets the shown messages, oldest first.
        /// </summary>
        public ObservableKeyCollection<uint, TextMessageViewModel> BoundMessages
        {
            get { return this.boundMessages; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text box is shown and messages may be sent.
        /// </summary>
        public bool IsChatBoxVisible
        {
            get
            {
                return this.isChatBoxVisible;
            }

            set
            {
                if (this.isChatBoxVisible != value)
                {
                    this.isChatBoxVisible = value;
                    this.NotifyPropertyChanged("IsChatBoxVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chat is seen, so that its messages are marked read.
        /// </summary>
        public bool ShouldSetMessagesToRead
        {
            get
            {
                return this.shouldSetMessagesToRead;
            }

            set
            {
                if (this.shouldSetMessagesToRead != value)
                {
                    this.shouldSetMessagesToRead = value;
                    this.NotifyPropertyChanged("ShouldSetMessagesToRead");
                    this.TrySetMessagesToRead();
                }
            }
        }

        /// <summary>
        /// Gets the visibility of the "load more" indicator: visible while older messages are left.
        /// </summary>
        public Visibility HaveMoreMessagesIndicatorVisibility
        {
            get
            {
                return this.haveMoreMessagesIndicatorVisibility;
            }

            private set
            {
                if (this.haveMoreMessagesIndicatorVisibility != value)
                {
                    this.haveMoreMessagesIndicatorVisibility = value;
                    this.NotifyPropertyChanged("HaveMoreMessagesIndicatorVisibility");
                }
            }
        }

        /// <summary>
        /// Gets the command that sends the text given as its parameter.
        /// </summary>
        public ICommand SendNewMessageCommand
        {
            get { return this.sendNewMessageCommand ?? (this.sendNewMessageCommand = new RelayCommand<string>(this.SendNewMessage)); }
        }

        /// <summary>
        /// Gets the command that loads older messages.
        /// </summary>
        public ICommand LoadMoreMessagesCommand
        {
            get { return this.loadMoreMessagesCommand ?? (this.loadMoreMessagesCommand = new RelayCommand(this.LoadMoreMessages)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the keyboard is open.
        /// </summary>
        public bool IsSIPVisible
        {
            get
            {
                return this.isSIPVisible;
            }

            set
            {
                if (this.isSIPVisible != value)
                {
                    this.isSIPVisible = value;
                    this.NotifyPropertyChanged("IsSIPVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page is in landscape.
        /// </summary>
        public bool IsLandscape
        {
            get
            {
                return this.isLandscape;
            }

            set
            {
                if (this.isLandscape != value)
                {
                    this.isLandscape = value;
                    this.NotifyPropertyChanged("IsLandscape");
                }
            }
        }

        /// <summary>
        /// Gets the messages service.
        /// </summary>
        protected IMessagesService MessagesService
        {
            get { return this.messagesService; }
        }

        /// <summary>
        /// Gets the contacts service.
        /// </summary>
        protected IContactsService ContactsService
        {
            get { return this.contactsService; }
        }

        /// <summary>
        /// Gets or sets the conversation's id (0 while the conversation does not exist yet).
        /// </summary>
        protected uint ConversationOid { get; set; }

        /// <summary>
        /// Loads the history and starts showing new messages.
        /// </summary>
        public void StartSubscribingToMessages()
        {
            // Only one subscription at a time. The designer constructor leaves the services null,
            // so nothing is started then.
            if (this.messagesSubscription != null || this.messagesService == null)
            {
                return;
            }

            // Cleared first because the subscription adds the existing history again.
            this.boundMessages.Clear();
            this.pendingMessages.Clear();
            this.messagesSubscription = this.StartSubscribingToMessages(this.MessageNewAction, this.MessageUpdatedAction);
            // Runs after the subscription is stored, because TrySetMessagesToRead needs it to be
            // non-null.
            this.TrySetMessagesToRead();
        }

        /// <summary>
        /// Stops showing new messages.
        /// </summary>
        public void StopSubscribingToMessages()
        {
            if (this.messagesSubscription != null)
            {
                this.messagesSubscription.Dispose();
                this.messagesSubscription = null;
            }
        }

        /// <summary>
        /// Calls the action (once, however often it is registered) for each message received from now on.
        /// </summary>
        /// <param name="action">The action.</param>
        public void RegisterForNewMessages(Action<TextMessageViewModel> action)
        {
            VerifyArgument.IsNotNull(action, "action");
            // Registering an equal delegate again has no effect, so one unregister removes it.
            if (!this.newMessageActions.Contains(action))
            {
                this.newMessageActions.Add(action);
            }
        }

        /// <summary>
        /// Stops calling the action given to <see cref="RegisterForNewMessages"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        public void UnregisterForNewMessages(Action<TextMessageViewModel> action)
        {
            this.newMessageActions.Remove(action);
        }

        /// <summary>
        /// Sends the text as a new message; it shows at once as pending.
        /// </summary>
        /// <param name="text">The text the user typed.</param>
        public void SendNewMessage(string text)
        {
            // Nothing is sent while the text box is hidden, or for empty or whitespace-only text.
            if (!this.IsChatBoxVisible || string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                return;
            }

            var message = new TextMessage
            {
                Text = text,
                Author = this.accountService.GetUserName(),
                AuthorDisplayName = LocalizedStrings.MessageSentByMeDisplayName,
                Timestamp = DateTime.UtcNow,
                ConversationOid = this.ConversationOid,
            };
            message.ParseMessage();

            var pending = this.textMessageViewModelFactory.CreateViewModel(message);
            // Added to pendingMessages before boundMessages so that KeyOf files this item under 0
            // rather than under the id the message does not have yet.
            this.pendingMessages.Add(pending);
            this.boundMessages.Add(pending);
            // A new pending message is always last, so only its grouping with the previous item
            // changes.
            this.UpdateGrouping(this.boundMessages.Count - 1);

            // The result is handled on the UI thread because it changes the bound collection.
            this.SendMessageToService(message, sent => DispatcherHelper.InvokeOnUiThread(() => this.OnMessageSent(pending, sent)));
        }

        /// <summary>
        /// Ends the subscriptions.
        /// </summary>
        public void Dispose()
        {
            // The guard lets the cleanup run only once.
            if (this.disposeGuard.CanDispose)
            {
                this.StopSubscribingToMessages();
                if (this.stateManager != null)
                {
                    this.stateManager.Unsubscribe(ConversationState.OrientationPortrait, this.OnPortrait);
                    this.stateManager.Unsubscribe(ConversationState.OrientationLandscapeLeft, this.OnLandscape);
                    this.stateManager.Unsubscribe(ConversationState.OrientationLandscapeRight, this.OnLandscape);
                }
            }
        }

        /// <summary>
        /// Sends the message to the service.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="messageSentAction">Called with the sent message.</param>
        protected abstract void SendMessageToService(TextMessage message, Action<TextMessage> messageSentAction);

        /// <summary>
        /// Subscribes to the conversation's new and changed messages and adds the existing ones.
        /// </summary>
        /// <param name="newMessageAction">Called for each new message.</param>
        /// <param name="messageUpdatedAction">Called for each changed message.</param>
        /// <returns>Ends the subscription.</returns>
        protected abstract IDisposable StartSubscribingToMessages(Action<TextMessage> newMessageAction, Action<TextMessage> messageUpdatedAction);

        /// <summary>
        /// Shows a new message in its place, once.
        /// </summary>
        /// <param name="message">The message.</param>
        protected void MessageNewAction(TextMessage message)
        {
            if (message == null)
            {
                return;
            }

            DispatcherHelper.InvokeOnUiThread(() =>
            {
                // A conversation that did not exist yet takes its id from the first message that
                // has one.
                if (this.ConversationOid == 0 && message.ConversationOid != 0)
                {
                    this.ConversationOid = message.ConversationOid;
                }

                // Messages with the fake id are never taken as duplicates, since many may share
                // that id. Every other id is shown at most once.
                if (message.MessageOid != Constants.FakeMessageOid && this.boundMessages.Contains(message.MessageOid))
                {
                    return;
                }

                var item = this.CreateViewModel(message);
                this.Insert(item);
                this.UpdateHaveMoreMessages();

                // Only other people's messages mark the chat read and reach the registered
                // actions.
                if (!item.IsSentByMe)
                {
                    this.TrySetMessagesToRead();
                    // Iterates over a copy so that an action may register or unregister while the
                    // actions are being called.
                    foreach (var action in this.newMessageActions.ToArray())
                    {
                        action(item);
                    }
                }
            });
        }

        /// <summary>
        /// Adds the existing messages of the conversation.
        /// </summary>
        /// <param name="messages">The messages.</param>
        protected void AddExistingMessagesToCollection(List<TextMessage> messages)
        {
            if (messages == null)
            {
                return;
            }

            DispatcherHelper.InvokeOnUiThread(() =>
            {
                foreach (var message in messages)
                {
                    // Same rule as for new messages: already shown ids are skipped, so pages that
                    // overlap by time add nothing twice.
                    if (message.MessageOid == Constants.FakeMessageOid || !this.boundMessages.Contains(message.MessageOid))
                    {
                        this.Insert(this.CreateViewModel(message));
                    }
                }

                this.UpdateHaveMoreMessages();
            });
        }

        private void MessageUpdatedAction(TextMessage message)
        {
            if (message == null)
            {
                return;
            }

            DispatcherHelper.InvokeOnUiThread(() =>
            {
                TextMessageViewModel existing;
                if (this.boundMessages.TryGetByKey(message.MessageOid, out existing))
                {
                    int index = this.boundMessages.IndexOf(existing);
                    this.boundMessages[index] = this.CreateViewModel(message);
                    // Only this item is regrouped. The one after it keeps its flag.
                    this.UpdateGrouping(index);
                }
                else
                {
                    // A change to a message that is not shown is handled as a new message.
                    this.MessageNewAction(message);
                }
            });
        }

        /// <summary>
        /// The key of a message depends on whether it is in pendingMessages, so that list must be
        /// changed around the collection's own adds and removes: a message is put in it before it
        /// is added and taken out of it only after it is removed. Otherwise the item would be keyed
        /// under its id once and under 0 the other time.
        /// </summary>
        private uint KeyOf(TextMessageViewModel item)
        {
            // A pending message is kept under 0 while the service gives it its id.
            return this.pendingMessages.Contains(item) ? 0 : item.MessageOid;
        }

        private void OnMessageSent(TextMessageViewModel pending, TextMessage sent)
        {
            // Removed from the collection while still in pendingMessages, so that it is looked up
            // under the same key 0 it was added with.
            this.boundMessages.Remove(pending);
            this.pendingMessages.Remove(pending);

            // With no sent message the pending copy is just dropped. Otherwise the sent copy is
            // inserted anew, in its time order, under its real id.
            if (sent != null)
            {
                sent.IsPending = false;
                this.MessageNewAction(sent);
            }
        }

        private void LoadMoreMessages()
        {
            // The oldest message with a real id is the anchor for the next page. Fake messages are
            // skipped.
            var oldest = this.boundMessages.FirstOrDefault(item => item.MessageOid != Constants.FakeMessageOid);
            // With no conversation or no real message there is nothing older to ask for, so only
            // the indicator is refreshed.
            if (this.ConversationOid == 0 || oldest == null)
            {
                this.UpdateHaveMoreMessages();
                return;
            }

            var older = this.messagesService.GetExistingMessagesRangeForConversation(this.ConversationOid, oldest.Timestamp, Constants.NumberOfMessagesPerPage);
            this.AddExistingMessagesToCollection(older);
        }

        private TextMessageViewModel CreateViewModel(TextMessage message)
        {
            // The user's own messages always get the "sent by me" name. The account service is
            // null only with the designer constructor.
            if (this.accountService != null && !string.IsNullOrEmpty(message.Author) && message.Author == this.accountService.GetUserName())
            {
                message.AuthorDisplayName = LocalizedStrings.MessageSentByMeDisplayName;
            }

            if (string.IsNullOrEmpty(message.AuthorDisplayName))
            {
                // Any other message without a name gets the contact's name, or an empty name if
                // there is none.
                message.AuthorDisplayName = this.contactsService.GetDisplayName(message.Author) ?? string.Empty;
            }

            return this.textMessageViewModelFactory.CreateViewModel(message);
        }

        private void Insert(TextMessageViewModel item)
        {
            int index = this.boundMessages.Count;
            for (int i = 0; i < this.boundMessages.Count; i++)
            {
                var existing = this.boundMessages[i];
                // Message times are whole seconds: messages of the same second keep the engine's order (their ids).
                if (this.pendingMessages.Contains(existing) || existing.Timestamp > item.Timestamp
                    || (existing.Timestamp == item.Timestamp && existing.MessageOid > item.MessageOid))
                {
                    index = i;
                    break;
                }
            }

            this.boundMessages.Insert(index, item);
            // Both the new item and the one after it are regrouped, because the one after now has
            // a different previous item. If the new item is last, index + 1 is past the end and
            // UpdateGrouping ignores it.
            this.UpdateGrouping(index);
            this.UpdateGrouping(index + 1);
        }

        private void UpdateGrouping(int index)
        {
            // The first message is never grouped. An index past the end does nothing.
            if (index <= 0 || index >= this.boundMessages.Count)
            {
                if (index == 0 && this.boundMessages.Count > 0)
                {
                    this.boundMessages[0].IsGrouped = false;
                }

                return;
            }

            var item = this.boundMessages[index];
            var previous = this.boundMessages[index - 1];
            // Inline messages are never grouped, and they also start a new group for the message
            // after them.
            item.IsGrouped = !item.IsInlineMessage && !previous.IsInlineMessage && item.Author == previous.Author;
        }

        private void UpdateHaveMoreMessages()
        {
            // Fake messages are not counted against the service's total. For example, 45 stored
            // and 20 shown makes the indicator visible.
            int shown = this.boundMessages.Count(item => item.MessageOid != Constants.FakeMessageOid);
            bool haveMore = this.ConversationOid != 0 && this.messagesService.GetMessageCountForConversation(this.ConversationOid) > shown;
            this.HaveMoreMessagesIndicatorVisibility = haveMore ? Visibility.Visible : Visibility.Collapsed;
        }

        private void TrySetMessagesToRead()
        {
            // Messages are marked read only while the chat is seen, subscribed and has an id.
            if (this.shouldSetMessagesToRead && this.messagesSubscription != null && this.ConversationOid != 0)
            {
                this.messagesService.TrySetAllMessagesToRead(this.ConversationOid);
            }
        }

        private void OnPortrait()
        {
            this.IsLandscape = false;
        }

        private void OnLandscape()
        {
            this.IsLandscape = true;
        }
    }
}
