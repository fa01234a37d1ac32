/*
 * Builds a MessagesListItemViewModel for a conversation and gives it the messages service and text
 * message factory held here. The caller supplies a callback that takes a uint, and it is passed to
 * the view model unchanged.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Services.Interfaces;

    public class MessagesListItemViewModelFactory : IMessagesListItemViewModelFactory
    {
        private readonly IMessagesService messagesService;
        private readonly ITextMessageViewModelFactory textMessageViewModelFactory;

        public MessagesListItemViewModelFactory(IMessagesService messagesService, ITextMessageViewModelFactory textMessageViewModelFactory)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(textMessageViewModelFactory, "textMessageViewModelFactory");
            
            this.messagesService = messagesService;
            this.textMessageViewModelFactory = textMessageViewModelFactory;
        }

        public MessagesListItemViewModel CreateViewModel(Conversation conversation, System.Action<uint> lastActivityTimestampUpdatedAction)
        {
            VerifyArgument.IsNotNull(conversation, "conversation");
            // Both the conversation and the callback are required. A null for either throws before
            // any view model is built, so no partly wired item is ever returned.
            VerifyArgument.IsNotNull(lastActivityTimestampUpdatedAction, "lastActivityTimestampUpdatedAction");

            return new MessagesListItemViewModel(conversation, lastActivityTimestampUpdatedAction, this.messagesService, this.textMessageViewModelFactory);
        }
    }
}
