/*
 * Builds a GroupConversationParticipantsViewModel for a conversation id and passes along the
 * messages service, contacts service and participant view model factory it holds. Unlike the chat
 * view models in the sibling factory, a new instance is made on every call with no cache, and the
 * id is not validated.
 */
namespace Cyvotra.ViewModels
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    public class GroupConversationParticipantsViewModelFactory : IGroupConversationParticipantsViewModelFactory
    {
        private readonly IMessagesService messagesService;
        private readonly IContactsService contactsService;
        private readonly IParticipantViewModelFactory participantViewModelFactory;

        public GroupConversationParticipantsViewModelFactory(IMessagesService messagesService, IContactsService contactsService, IParticipantViewModelFactory participantViewModelFactory)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(participantViewModelFactory, "participantViewModelFactory");

            this.messagesService = messagesService;
            this.contactsService = contactsService;
            this.participantViewModelFactory = participantViewModelFactory;
        }

        /// <summary>
        /// Zero, or the id of a conversation the messages service does not know, is passed through
        /// without a check.
        /// </summary>
        public GroupConversationParticipantsViewModel CreateViewModel(uint conversationId)
        {
            return new GroupConversationParticipantsViewModel(conversationId, messagesService, contactsService, participantViewModelFactory);
        }
    }
}
