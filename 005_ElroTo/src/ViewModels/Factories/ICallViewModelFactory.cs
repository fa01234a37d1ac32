/*
 * Produces CallViewModel instances from a conversation id, a contact id with its native flag, or
 * both, and evicts a cached model by conversation id.
 */
namespace Cyvotra.ViewModels.Factories
{
    public interface ICallViewModelFactory
    {
        CallViewModel CreateViewModel(uint conversationOid);
                
        CallViewModel CreateViewModel(string contactId, bool isNativeContact);

        CallViewModel CreateViewModel(uint conversationOid, string contactId, bool isNativeContact);

        void RemoveViewModelFromCacheByConversationOid(uint conversationOid);
    }
}
