namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// Creates the chat view model of a one-to-one conversation, over the service that knows the contact
    /// (the phone's address book for native contacts).
    /// </summary>
    public class ConversationMessagesViewModelFactory : IConversationMessagesViewModelFactory
    {
        private readonly IAccountService accountService;
        private readonly IMessagesService messagesService;
        /// <summary>
        /// Both services have the same interface type, so only their constructor order tells them
        /// apart: the address book service comes first.
        /// </summary>
        private readonly IContactsService nativeContactsService;
        private readonly IContactsService contactsService;
        private readonly ITextMessageViewModelFactory textMessageViewModelFactory;
        private readonly IStateManagerFactory stateManagerFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversationMessagesViewModelFactory"/> class.
        /// </summary>
        /// <param name="accountService">The account service.</param>
        /// <param name="messagesService">The messages service.</param>
        /// <param name="nativeContactsService">The phone's address book service.</param>
        /// <param name="contactsService">The contacts service.</param>
        /// <param name="textMessageViewModelFactory">The text message view model factory.</param>
        /// <param name="stateManagerFactory">The state manager factory.</param>
        public ConversationMessagesViewModelFactory(
            IAccountService accountService,
            IMessagesService messagesService,
            IContactsService nativeContactsService,
            IContactsService contactsService,
            ITextMessageViewModelFactory textMessageViewModelFactory,
            IStateManagerFactory stateManagerFactory)
        {
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            VerifyArgument.IsNotNull(stateManagerFactory, "stateManagerFactory");

            this.accountService = accountService;
            this.messagesService = messagesService;
            this.nativeContactsService = nativeContactsService;
            this.contactsService = contactsService;
            this.textMessageViewModelFactory = textMessageViewModelFactory;
            this.stateManagerFactory = stateManagerFactory;
        }

        /// <summary>
        /// Creates the chat with the contact, finding its conversation.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <param name="isNativeContact">Whether the contact is from the phone's address book.</param>
        /// <returns>The chat view model.</returns>
        public ConversationChatViewModel CreateViewModel(string contactId, bool isNativeContact)
        {
            // Rejected before the state manager is created, because the state manager is keyed by
            // this id.
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            // A new state manager is created on every call, so no two chats share one.
            return new ConversationChatViewModel(
                contactId,
                this.accountService,
                this.messagesService,
                this.GetContactsService(isNativeContact),
                this.textMessageViewModelFactory,
                this.stateManagerFactory.CreateStateManager(contactId));
        }

        /// <summary>
        /// Creates the chat of the given conversation with the contact.
        /// </summary>
        /// <param name="conversationOid">The conversation id; 0 when not known.</param>
        /// <param name="contactId">The contact id.</param>
        /// <param name="isNativeContact">Whether the contact is from the phone's address book.</param>
        /// <returns>The chat view model.</returns>
        public ConversationChatViewModel CreateViewModel(uint conversationOid, string contactId, bool isNativeContact)
        {
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            // 0 means the conversation is not known, so the chat is built from the contact alone
            // and has to find its conversation itself.
            if (conversationOid == 0)
            {
                return this.CreateViewModel(contactId, isNativeContact);
            }

            return new ConversationChatViewModel(
                conversationOid,
                contactId,
                this.accountService,
                this.messagesService,
                this.GetContactsService(isNativeContact),
                this.textMessageViewModelFactory,
                this.stateManagerFactory.CreateStateManager(contactId));
        }

        private IContactsService GetContactsService(bool isNativeContact)
        {
            // Native contacts come from the phone's address book; all others come from the other
            // contacts service.
            return isNativeContact ? this.nativeContactsService : this.contactsService;
        }
    }
}
