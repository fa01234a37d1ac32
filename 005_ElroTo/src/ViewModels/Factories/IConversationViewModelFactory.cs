/*
 * Builds ConversationViewModel instances: one-to-one from a contact id or conversation id with a
 * native-contact flag, or conferences from a conversation id, optionally with a contact id.
 */
namespace Cyvotra.ViewModels.Factories
{
    public interface IConversationViewModelFactory
    {
        ConversationViewModel CreateOneToOneViewModel(string contactId, bool isNativeContact);
        ConversationViewModel CreateOneToOneViewModel(uint conversationOid, bool isNativeContact);
        ConversationViewModel CreateConferenceViewModel(uint conversationOid);
        ConversationViewModel CreateConferenceViewModel(uint conversationOid, string contactId);
    }
}
