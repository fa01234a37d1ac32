/*
 * Creates a SetTopicViewModel for the conversation oid passed in and shares the single messages
 * service given at construction. The oid is not checked here, so zero or an unknown id goes
 * straight to the view model.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class SetTopicViewModelFactory : ISetTopicViewModelFactory
    {
        private readonly IMessagesService messagesService;

        public SetTopicViewModelFactory(IMessagesService messagesService)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");

            this.messagesService = messagesService;
        }

        public SetTopicViewModel CreateViewModel(uint conversationOid)
        {
            return new SetTopicViewModel(conversationOid, this.messagesService);
        }
    }
}
