/*
 * Creates a state manager keyed by either a contact id or a conversation id.
 */
namespace Cyvotra.ViewModels.Factories
{
    public interface IStateManagerFactory
    {
        Common.IStateManager CreateStateManager(string contactId);
        Common.IStateManager CreateStateManager(uint conversationOid);
    }
}
