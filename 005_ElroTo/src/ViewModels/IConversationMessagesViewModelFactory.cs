/*
 * Builds a ConversationChatViewModel for a contact, optionally bound to an existing conversation
 * id.
 */
namespace Cyvotra.ViewModels
{
    public interface IConversationMessagesViewModelFactory
    {
        ConversationChatViewModel CreateViewModel(string contactId, bool isNativeContact);
        ConversationChatViewModel CreateViewModel(uint conversationOid, string contactId, bool isNativeContact);
    }
}
