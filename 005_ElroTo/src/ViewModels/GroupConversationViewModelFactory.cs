/*
 * Assembles a GroupConversationViewModel from a conversation id, a chat view model and a
 * participants view model, each produced by its own injected factory. For a new conversation it
 * first asks the messages service to create one, either from a one-to-one contact or from a
 * participant list, and uses the id that comes back. For an existing conversation it may first add
 * participants. In every path the chat view model is requested before the participants view model,
 * and both get the same id.
 */
namespace Cyvotra.ViewModels
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class GroupConversationViewModelFactory : IGroupConversationViewModelFactory
    {
        private readonly IGroupConversationMessagesViewModelFactory conversationMessagesViewModelFactory;
        private readonly IMessagesService messagesService;
        private readonly IGroupConversationParticipantsViewModelFactory groupConversationParticipantsViewModelFactory;

        public GroupConversationViewModelFactory(IGroupConversationMessagesViewModelFactory conversationMessagesViewModelFactory, IMessagesService messagesService, IGroupConversationParticipantsViewModelFactory groupConversationParticipantsViewModelFactory)
        {
            VerifyArgument.IsNotNull(conversationMessagesViewModelFactory, "conversationMessagesViewModelFactory");
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(groupConversationParticipantsViewModelFactory, "groupConversationParticipantsViewModelFactory");

            this.conversationMessagesViewModelFactory = conversationMessagesViewModelFactory;
            this.messagesService = messagesService;
            this.groupConversationParticipantsViewModelFactory = groupConversationParticipantsViewModelFactory;
        }

        /// <summary>
        /// Shortcut for creation kinds that need no contact id. Passing NewFromOneToOneContactId
        /// here throws, because contactId is null and that branch requires it.
        /// </summary>
        public GroupConversationViewModel CreateViewModelForNewConversation(GroupConversationViewModelCreationKind creationType, string[] participantIds)
        {
            return this.CreateViewModelForNewConversation(creationType, participantIds, null);
        }

        public GroupConversationViewModel CreateViewModelForNewConversation(GroupConversationViewModelCreationKind creationType, string[] participantIds, string contactId)
        {
            // Checked for every kind, although only the two new-conversation kinds use it. The two
            // existing kinds then reach the default branch and throw.
            VerifyArgument.IsNotNull(participantIds, "participantIds");

            // Assigned in each branch that does not throw, so it is definitely set when it is used
            // after the switch.
            uint conversationId;
            switch (creationType)
            {
                case GroupConversationViewModelCreationKind.NewFromOneToOneContactId:
                    {
                        // Only this branch requires the contact id; NewFromParticipantList ignores
                        // it even when one is supplied.
                        VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");
                        conversationId = this.messagesService.CreateGroupConversationFromOneToOne(contactId, participantIds);
                        break;
                    }

                case GroupConversationViewModelCreationKind.NewFromParticipantList:
                    {
                        conversationId = this.messagesService.CreateGroupConversation(participantIds);
                        break;
                    }

                // Existing and ExistingWithNewParticipants end up here and throw, because this
                // method only handles new conversations.
                default:
                    throw new System.ArgumentException("Unexpected argument value", "creationType");
            }

            // Both child view models use the id returned by the messages service, not any value
            // supplied by the caller.
            var groupConversationViewModel = this.conversationMessagesViewModelFactory.CreateViewModel(conversationId);
            var participantsViewModel = this.groupConversationParticipantsViewModelFactory.CreateViewModel(conversationId);
            return new GroupConversationViewModel(conversationId, this.messagesService, groupConversationViewModel, participantsViewModel);
        }

        /// <summary>
        /// participantIds is read only for ExistingWithNewParticipants; for Existing it is ignored
        /// and may be null.
        /// </summary>
        public GroupConversationViewModel CreateViewModelForExistingConversation(GroupConversationViewModelCreationKind creationType, string[] participantIds, uint conversationOid)
        {
            switch (creationType)
            {
                case GroupConversationViewModelCreationKind.ExistingWithNewParticipants:
                    {
                        VerifyArgument.IsNotNull(participantIds, "participantIds");
                        // An empty array skips the service call, so passing a zero-length array
                        // with ExistingWithNewParticipants behaves exactly like Existing.
                        if (participantIds.Length > 0)
                        {
                            this.messagesService.AddParticipantsToGroupConversation(conversationOid, participantIds);
                        }

                        // Jumps into the Existing branch so that both kinds build the view model
                        // the same way, after any new participants have been added.
                        goto case GroupConversationViewModelCreationKind.Existing;
                    }

                case GroupConversationViewModelCreationKind.Existing:
                    {
                        var groupConversationViewModel = this.conversationMessagesViewModelFactory.CreateViewModel(conversationOid);
                        var participantsViewModel = this.groupConversationParticipantsViewModelFactory.CreateViewModel(conversationOid);
                        return new GroupConversationViewModel(conversationOid, this.messagesService, groupConversationViewModel, participantsViewModel);
                    }

                // The two new-conversation kinds throw here; they must go through
                // CreateViewModelForNewConversation instead.
                default:
                    throw new System.ArgumentException("Unexpected argument value", "creationType");
            }
        }
    }
}
