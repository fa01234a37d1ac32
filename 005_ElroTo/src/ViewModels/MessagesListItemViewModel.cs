namespace Cyvotra.ViewModels
{
    using Microsoft.Phone.Reactive;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Resources;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Handles viewmodel part of a coversation presented in a list of conversations.
    /// </summary>
    public sealed class MessagesListItemViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Messages service.
        /// </summary>
        private readonly IMessagesService messagesService;

        /// <summary>
        /// Text message viewmodel factory.
        /// </summary>
        private readonly ITextMessageViewModelFactory textMessageViewModelFactory;

        /// <summary>
        /// Conversation display name.
        /// </summary>
        private string conversationDisplayName = string.Empty;

        /// <summary>
        /// Unread message count.
        /// </summary>
        private string unreadMessageCount = string.Empty;

        /// <summary>
        /// List of all participants.
        /// </summary>
        private readonly List<string> participants;

        /// <summary>
        /// Text message viewmodel.
        /// </summary>
        private TextMessageViewModel conversationDisplayTextMessageViewModel;

        /// <summary>
        /// Text message that should be displayed in the list.
        /// </summary>
        private TextMessage latestPreviewTextMessage;

        /// <summary>
        /// Conversation id.
        /// </summary>
        private uint conversationId;

        /// <summary>
        /// Last activity timestamp for the conversation.
        /// </summary>
        private DateTime? lastActivityTimestamp;

        /// <summary>
        /// True if a conversation is a dialog (contains 2 people).
        /// </summary>
        private bool dialog;

        /// <summary>
        /// Action to invoke when the timestamp is updated.
        /// </summary>
        private Action<uint> lastActivityTimestampUpdatedAction;

        /// <summary>
        /// True if this is a request from unknown contact.
        /// </summary>
        private bool isContactRequest;

        /// <summary>
        /// Guard for disposing of class resources.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("MessagesListItemViewModel");

        /// <summary>
        /// Composition of <see cref="IDisposable"/> objects that should be disposed.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesListItemViewModel"/> class used only by the designer.
        /// </summary>
        public MessagesListItemViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesListItemViewModel"/> class.
        /// </summary>
        /// <param name="conversation">A conversation to display.</param>
        /// <param name="lastActivityTimestampUpdatedAction">Action invoked after timestamp is updated.</param>
        /// <param name="messagesService">Messages service.</param>
        /// <param name="textMessageViewModelFactory">Text message viewmodel factory.</param>
        public MessagesListItemViewModel(Conversation conversation, Action<uint> lastActivityTimestampUpdatedAction, IMessagesService messagesService, ITextMessageViewModelFactory textMessageViewModelFactory)
        {
            VerifyArgument.IsNotNull(conversation, "conversation");
            VerifyArgument.IsNotNull(lastActivityTimestampUpdatedAction, "lastActivityTimestampUpdatedAction");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");

            this.lastActivityTimestampUpdatedAction = lastActivityTimestampUpdatedAction;

            this.lastActivityTimestamp = conversation.LastActivityTimestamp;
            this.ConversationDisplayName = conversation.DisplayName;
            this.UnreadMessageCount = "0";
            this.isContactRequest = conversation.IsContactRequest;
            this.conversationId = conversation.Oid;
            this.dialog = conversation.IsDialog;
            this.participants = conversation.Participants;

            this.messagesService = messagesService;
            this.textMessageViewModelFactory = textMessageViewModelFactory;

            if (!conversation.IsContactRequest)
            {
                this.disposables.Add(messagesService.RegisterConversationChangedAsync(conversation.Oid, this.ConversationChanged));
                this.disposables.Add(messagesService.GetConversationDisplayNameChangedAsync(conversation.Oid, this.DisplayNameChangedAction));
                this.disposables.Add(messagesService.RegisterForUnreadMessageCountUpdates(conversation.Oid, this.UnreadMessageCountUpdatedAction));
                this.disposables.Add(messagesService.RegisterForLastActivityTimestampUpdates(conversation.Oid, this.LastActivityTimestampUpdatedAction));
            }
            else
            {
                // If this is a request from an unknown contact all the other information is void.
                // Visually unread message will still be 1, to notify user that action is needed.
                this.UnreadMessageCount = "1";
            }
        }

        /// <summary>
        /// Gets a value indicating whether the first participant in conversation is native contact. 
        /// </summary>
        /// <returns>True if first participant is native contact.</returns>
        public bool IsFirstParticipantNativeContact()
        {
            return this.messagesService.IsNativeContact(this.Participants.First());
        }

        /// <summary>
        /// Called when disposed.
        /// </summary>
        public void Dispose()
        {
            if (!this.disposeGuard.CanDispose)
            {
                return;
            }

            this.disposables.Dispose();
        }

        /// <summary>
        /// Gets list with participants.
        /// </summary>
        /// <value>The list with all available participants.</value>
        public List<string> Participants
        {
            get { return this.participants; }
        }

        /// <summary>
        /// Gets conversation id.
        /// </summary>
        /// <value>Conversation id.</value>
        public uint ConversationId
        {
            get { return this.conversationId; }
        }

        /// <summary>
        /// Gets conversation display name.
        /// </summary>
        public string ConversationDisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.conversationDisplayName) && this.conversationDisplayName.ToLower().StartsWith(Constants.ContactUndisclosedPstn))
                {
                    return LocalizedStrings.UnknownNumber;
                }

                if (string.IsNullOrEmpty(this.conversationDisplayName))
                {
                    return LocalizedStrings.EmptyGroup;
                }

                return this.conversationDisplayName;
            }

            private set
            {
                if (this.conversationDisplayName != value)
                {
                    this.conversationDisplayName = value;
                    this.NotifyPropertyChanged("ConversationDisplayName");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this conversation has been sent as a contact request.
        /// </summary>
        public bool IsContactRequest
        {
            get
            {
                return this.isContactRequest;
            }

            private set
            {
                if (this.isContactRequest != value)
                {
                    this.isContactRequest = value;
                    this.NotifyPropertyChanged(() => this.IsContactRequest);
                }
            }
        }

        /// <summary>
        /// Gets the conversation display TextMessageViewModel.
        /// </summary>
        public TextMessageViewModel ConversationDisplayTextMessageViewModel
        {
            get
            {
                if (this.latestPreviewTextMessage != null)
                {
                    if (this.conversationDisplayTextMessageViewModel == null || (this.conversationDisplayTextMessageViewModel != null && this.latestPreviewTextMessage.Text != this.conversationDisplayTextMessageViewModel.Text))
                    {
                        this.conversationDisplayTextMessageViewModel = this.textMessageViewModelFactory.CreateViewModel(this.latestPreviewTextMessage);
                    }
                }

                return this.conversationDisplayTextMessageViewModel;
            }

            private set
            {
                if (this.conversationDisplayTextMessageViewModel != value)
                {
                    this.conversationDisplayTextMessageViewModel = value;
                    this.NotifyPropertyChanged("ConversationDisplayTextMessageViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the number of unread messages in the conversation.
        /// </summary>
        public string UnreadMessageCount
        {
            get
            {
                if (this.unreadMessageCount == "0")
                {
                    return string.Empty;
                }

                return this.unreadMessageCount;
            }

            private set
            {
                if (this.unreadMessageCount != value)
                {
                    this.unreadMessageCount = value;
                    this.NotifyPropertyChanged("UnreadMessageCount");
                }
            }
        }
    
        /// <summary>
        /// Gets the date and time of ast modification of the conversation.
        /// </summary>
        public DateTime LastActivityTimestamp
        {
            get
            {
                if (this.lastActivityTimestamp == null)
                {
                    return DateTime.MinValue;
                }

                return this.lastActivityTimestamp.Value;
            }

            private set
            {
                if (this.lastActivityTimestamp != value)
                {
                    this.lastActivityTimestamp = value;
                    this.NotifyPropertyChanged("LastActivityTimestamp");
                    this.NotifyPropertyChanged("FormattedLastActivityTimestamp");

                    this.NotifyPropertyChanged("ConversationDisplayTextMessageViewModel");
                    this.lastActivityTimestampUpdatedAction(this.conversationId);
                }
            } 
        }

        /// <summary>
        /// Gets the formatted last activity timestamp.
        /// </summary>
        public string FormattedLastActivityTimestamp
        {
            get
            {
                if (this.LastActivityTimestamp != DateTime.MinValue)
                {
                    return DateTimeHelper.UTCDateTimeToTimestamp(this.LastActivityTimestamp);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the conversation is a dialog (contains 2 people).
        /// </summary>
        public bool Dialog
        {
            get
            {
                return this.dialog;
            }
        }

        /// <summary>
        /// Updates the viewmodel with data from the message if matching timestamps.
        /// </summary>
        /// <param name="textMessage">The message.</param>
        private void ConversationChanged(TextMessage textMessage)
        {
            if (textMessage.Timestamp == this.LastActivityTimestamp)
            {
                this.latestPreviewTextMessage = textMessage;
                this.ConversationDisplayTextMessageViewModel = this.textMessageViewModelFactory.CreateViewModel(this.latestPreviewTextMessage);
            }
        }
    
        /// <summary>
        /// Method invoked after display name is changed.
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="displayName">Conversation display name.</param>
        private void DisplayNameChangedAction(uint conversationOid, string displayName)
        {
            ConversationDisplayName = displayName;
        }
    
        /// <summary>
        /// Method invoked after unread message count is changed.
        /// </summary>
        /// <param name="conversationOid">ConversationId id.</param>
        /// <param name="count">Unread message count.</param>
        private void UnreadMessageCountUpdatedAction(uint conversationOid, int count)
        {
            this.UnreadMessageCount = count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Method invoked after timestamp is updated.
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="lastActivityTimestamp">New activity timestamp value.</param>
        private void LastActivityTimestampUpdatedAction(uint conversationOid, DateTime lastActivityTimestamp)
        {
            if (this.LastActivityTimestamp < lastActivityTimestamp)
            {
                this.latestPreviewTextMessage = this.messagesService.GetConversationPreviewMessageBody(this.conversationId);
                this.LastActivityTimestamp = lastActivityTimestamp;
            }
            else if (this.LastActivityTimestamp == lastActivityTimestamp)
            {
                this.latestPreviewTextMessage = this.messagesService.GetConversationPreviewMessageBody(this.conversationId);
                this.NotifyPropertyChanged("ConversationDisplayTextMessageViewModel");
            }
        }
    }
}
