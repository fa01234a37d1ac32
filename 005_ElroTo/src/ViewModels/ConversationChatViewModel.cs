/*
 * Backs a one-to-one chat with a single contact: the constructors fix the contact id and the
 * conversation oid, and these two values key every later call to the services. Sending goes
 * through the base-class hook to the one-to-one send call. Subscribing registers for both contact
 * and conversation messages and returns one CompositeDisposable that owns both registrations, then
 * loads the first page of saved messages. When the contacts service reports it is waiting for
 * authorization by me, a placeholder message carrying the fake oid is shown first, and
 * RemoveAuthorizationReqMessage later takes it back out of the bound collection.
 */
using System;
using System.Linq;
using Cyvotra.Common;
using System.ComponentModel;
using Cyvotra.Model;
using Cyvotra.Services.Interfaces;
using Cyvotra.ViewModels.Factories;
using Microsoft.Phone.Reactive;


namespace Cyvotra.ViewModels
{
    public class ConversationChatViewModel : ChatViewModelBase,
                                             IConversationMessagesViewModel, IChat
    {
        #region Members
        
        private readonly string contactId;
        
        #endregion


        #region Methods


        /// <summary>
        /// Parameterless constructor guarded by Verify.IsInDesignTool; contactId stays null here.
        /// </summary>
        public ConversationChatViewModel()
        {
            Verify.IsInDesignTool();
        }

        public ConversationChatViewModel(string contactId, IAccountService accountService,
            IMessagesService messagesService, IContactsService contactsService,
            ITextMessageViewModelFactory textMessageViewModelFactory,
            IStateManager stateManager)
            : base(accountService,
                   messagesService,
                   contactsService,
                   textMessageViewModelFactory,
                   stateManager)
        {
            // assert
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");
            // These checks run only after the base constructor has already received the same
            // arguments.
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            VerifyArgument.IsNotNull(stateManager, "stateManager");

            // set members
            this.contactId = contactId;
            // The conversation is resolved from the contact once, here, so every later
            // subscription and page load uses this oid.
            ConversationOid = MessagesService.GetConversationOidForContact(contactId);
        }

        /// <summary>
        /// Overload for callers that already know the conversation oid, so no lookup through the
        /// messages service is made.
        /// </summary>
        public ConversationChatViewModel(uint conversationOid, string contactId,
            IAccountService accountService,
            IMessagesService messagesService, IContactsService contactsService,
            ITextMessageViewModelFactory textMessageViewModelFactory,
            IStateManager stateManager)
            : base(accountService,
                   messagesService,
                   contactsService,
                   textMessageViewModelFactory,
                   stateManager)
        {
            // assert
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            VerifyArgument.IsNotNull(stateManager, "stateManager");

            // set members
            this.contactId = contactId;
            ConversationOid = conversationOid;
        }

        public void RemoveAuthorizationReqMessage()
        {
            // Every message with the fake oid matches, so repeated placeholders are all removed,
            // and nothing happens when none is present.
            var authMessages = BoundMessages.Where(x => x.MessageOid == Constants.FakeMessageOid);

            // ToArray snapshots the lazy query first, because removing items while it still
            // enumerated BoundMessages would change the collection mid-iteration.
            foreach (var authMessage in authMessages.ToArray())
            {
                BoundMessages.Remove(authMessage);
            }
        }


        #endregion


        #region Parent implementation


        protected override void SendMessageToService(TextMessage message,
            Action<TextMessage> messageSentAction)
        {
            // The message is addressed to the contact, not to the oid; messageSentAction is passed
            // through unchanged for the service to call.
            MessagesService.SendMessageOneToOneAsync(message, contactId, messageSentAction);
        }

        protected override IDisposable StartSubscribingToMessages(
                                            Action<TextMessage> newMessageAction,
                                                Action<TextMessage> messageUpdatedAction)
        {
            var disposable = new CompositeDisposable();

            // IMPORTANT: In design mode these should be empty
            if (DesignerProperties.IsInDesignTool)
            {
                // Returns early before any service call, so the composite built above is simply
                // dropped.
                return Disposable.Empty;
            }

            // this is automatically shown as a new message
            if (ContactsService.IsWaitingForAuthorizationByMe(contactId))
            {
                // The placeholder goes in before registration and before saved messages load,
                // through the same new-message path as a real message.
                AddAuthorizationReqMessage();
            }

            // subscribe for new messages
            disposable.Add(MessagesService.RegisterForNewContactMessagesAsync(contactId,
                newMessageAction, messageUpdatedAction));
            // Both registrations share one composite, so disposing the returned value ends both
            // subscriptions together.
            disposable.Add(MessagesService.RegisterForNewConversationMessagesAsync(ConversationOid,
                newMessageAction, messageUpdatedAction));

            // add messages already saved
            AddExistingMessagesToCollection(MessagesService
                .GetExistingMessagesRangeForConversation(ConversationOid,
                Constants.NumberOfMessagesPerPage));

            // The caller owns this disposable and ends the subscriptions by disposing it.
            return disposable;
        }


        #endregion


        #region Private methods


        private void AddAuthorizationReqMessage()
        {
            // The fake oid is the only mark RemoveAuthorizationReqMessage uses to find this
            // message; Author and AuthorDisplayName both take the contact's display name.
            var textMessage = new TextMessage
            {
                Text = ContactsService.GetAuthReqMessage(contactId),
                Timestamp = ContactsService.GetAuthReqMessageTimeStamp(contactId),
                Author = ContactsService.GetDisplayName(contactId),
                MessageOid = Constants.FakeMessageOid,
                AuthorDisplayName = ContactsService.GetDisplayName(contactId)
            };

            // Parsed before being handed on, matching how the text is expected to arrive for
            // display.
            textMessage.ParseMessage();

            MessageNewAction(textMessage);
        }


        #endregion
    }
}
