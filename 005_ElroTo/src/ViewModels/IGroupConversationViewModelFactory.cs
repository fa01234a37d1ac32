namespace Cyvotra.ViewModels
{
    /// <summary>
    /// Only the existing-conversation overload takes a conversation oid, and only the second
    /// new-conversation overload takes a one-to-one contact id. The creation kind is passed apart
    /// from the overload choice, so the signatures alone do not stop a kind whose name contradicts
    /// the method called.
    /// </summary>
    public interface IGroupConversationViewModelFactory
    {
        /// <summary>
        /// Creates an IGroupConversationViewModel for a not yet created conversation.
        /// </summary>
        /// <param name="creationType">In what context we are creating the view model.</param>
        /// <param name="participantIds">The ids of the participants to add to the conversation on SendMessage.</param>
        GroupConversationViewModel CreateViewModelForNewConversation(GroupConversationViewModelCreationKind creationType,
                                                                     string[] participantIds);

        /// <summary>
        /// Creates an IGroupConversationViewModel for a not yet created conversation.
        /// </summary>
        /// <param name="creationType">In what context we are creating the view model.</param>
        /// <param name="participantIds">The ids of the participants to add to the conversation on SendMessage.</param>
        /// <param name="contactId">The cyvotra id of the one-to-one contact that the conversation is about.</param>
        GroupConversationViewModel CreateViewModelForNewConversation(GroupConversationViewModelCreationKind creationType,
                                                                     string[] participantIds, string contactId);

        /// <summary>
        /// Creates an IGroupConversationViewModel for an already created conversation.
        /// </summary>
        /// <param name="creationType">In what context we are creating the view model.</param>
        /// <param name="participantIds">The ids of the participants to add to the conversation on SendMessage.</param>
        GroupConversationViewModel CreateViewModelForExistingConversation(GroupConversationViewModelCreationKind creationType,
        string[] participantIds, uint conversationOid);       
    }
}
