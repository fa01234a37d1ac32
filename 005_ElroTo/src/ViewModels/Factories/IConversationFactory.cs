/*
 * Builds a ConversationViewModelBase for a contact, optionally tied to an existing conversation
 * id.
 */
namespace Cyvotra.ViewModels.Factories
{
    public interface IConversationFactory
    {
        ConversationViewModelBase CreateViewModel(string contactId, bool isNativeContact);

        ConversationViewModelBase CreateViewModel(uint conversationOid, string contactId, bool isNativeContact);
    }
}
