namespace Cyvotra.ViewModels
{
    /// <summary>
    /// Adds to IChat only the removal of the authorization request message.
    /// </summary>
    public interface IConversationMessagesViewModel : IChat
    {
        /// <summary>
        /// Removes the Authorization Request message from the conversation.
        /// </summary>
        void RemoveAuthorizationReqMessage();
    }
}
