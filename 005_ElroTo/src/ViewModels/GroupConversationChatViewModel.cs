/*
 * Chat view model for a group conversation identified by a numeric conversation object id. It
 * subscribes to new and updated messages for that conversation, loads the first page of existing
 * messages, and sends outgoing messages to the group.
 */
namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Microsoft.Phone.Reactive;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    public class GroupConversationChatViewModel : ChatViewModelBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Meant for the designer, as the Verify.IsInDesignTool call states.
        /// </summary>
        public GroupConversationChatViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// We pass the conversation id which is an uint.
        /// </summary>
        /// <param name="conversationId"> The conversation object ID </param>
        /// <param name="accountService">The account service.</param>
        /// <param name="messagesService">The messages service.</param>
        /// <param name="textMessageViewModelFactory">The text message view model factory.</param>

        public GroupConversationChatViewModel(uint conversationId, IAccountService accountService, IMessagesService messagesService, IContactsService contactsService, ITextMessageViewModelFactory textMessageViewModelFactory, IStateManager stateManager)
            : base(accountService, messagesService, contactsService, textMessageViewModelFactory, stateManager)
        {
            VerifyArgument.IsNotNull(conversationId, "conversationId");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            VerifyArgument.IsNotNull(stateManager, "stateManager");

            // ConversationOid is what both the subscription and SendMessageToService use to
            // address the group.
            this.ConversationOid = conversationId;
        }

        protected override IDisposable StartSubscribingToMessages(Action<TextMessage> newMessageAction, Action<TextMessage> messageUpdatedAction)
        {
            IDisposable subscription;

            if (!DesignerProperties.IsInDesignTool)
            {
                // Registration comes before reading the existing page, so a message arriving in
                // between reaches newMessageAction instead of being missed by both.
                subscription = this.MessagesService.RegisterForNewConversationMessagesAsync(this.ConversationOid, newMessageAction, messageUpdatedAction);

                // Reads one page whose size is Constants.NumberOfMessagesPerPage; only this first
                // page is added here.
                List<TextMessage> messageBatch = this.MessagesService.GetExistingMessagesRangeForConversation(this.ConversationOid, Constants.NumberOfMessagesPerPage);
                this.AddExistingMessagesToCollection(messageBatch);
            }
            else
            {
                // In the designer nothing is registered; Disposable.Empty gives the caller
                // something it can dispose without effect.
                subscription = Disposable.Empty;
            }

            return subscription;
        }

        protected override void SendMessageToService(TextMessage message, Action<TextMessage> messageSentAction)
        {
            this.MessagesService.SendMessageToGroupAsync(message, this.ConversationOid, messageSentAction);
        }

        #endregion
    }
}
