/*
 * Returns the chat view model for a group conversation. View models are kept in a fixed-size list
 * keyed by conversation id, and GetOrAppend looks up an id and is given a lambda that builds a new
 * view model from the injected services. Every view model built here shares the same account,
 * messages, contacts and text message services, while each gets its own state manager.
 */
namespace Cyvotra.ViewModels
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    public class GroupConversationMessagesViewModelFactory : IGroupConversationMessagesViewModelFactory
    {
        /// <summary>
        /// Capacity-limited store of chat view models, filled only through GetOrAppend in
        /// CreateViewModel.
        /// </summary>
        private readonly FixedSizeKeyValueList<uint, GroupConversationChatViewModel> instances;
        private readonly IMessagesService messagesService;
        private readonly IAccountService accountService;
        private readonly IContactsService contactsService;
        private readonly ITextMessageViewModelFactory textMessageViewModelFactory;
        private readonly IStateManagerFactory stateManagerFactory;

        public GroupConversationMessagesViewModelFactory(IAccountService accountService, IMessagesService messagesService, IContactsService contactsService, ITextMessageViewModelFactory textMessageViewModelFactory, IStateManagerFactory stateManagerFactory)
        {
            VerifyArgument.IsNotNull(accountService, "accountService");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            VerifyArgument.IsNotNull(stateManagerFactory, "stateManagerFactory");

            this.messagesService = messagesService;
            this.accountService = accountService;
            this.contactsService = contactsService;
            this.textMessageViewModelFactory = textMessageViewModelFactory;
            this.stateManagerFactory = stateManagerFactory;

            // The list holds at most Constants.MaximumNumberOfViewModelsCached entries. The second
            // delegate returns true for every key and value pair. The third calls Dispose on the
            // view model it is given, which ties the lifetime of a cached view model to this list.
            this.instances = new FixedSizeKeyValueList<uint, GroupConversationChatViewModel>(
                Constants.MaximumNumberOfViewModelsCached,
                (key, value) => true,
                (key, value) => value.Dispose());
        }

        public GroupConversationChatViewModel CreateViewModel(uint conversationId)
        {
            // The state manager is created on every call, before GetOrAppend runs, and reaches a
            // view model only through the constructor lambda.
            var stateManager = this.stateManagerFactory.CreateStateManager(conversationId);
            return instances.GetOrAppend(conversationId, () => new GroupConversationChatViewModel(conversationId, accountService, messagesService, contactsService, textMessageViewModelFactory, stateManager));
        }
    }
}
