/*
 * Builds a profile view model for a contact, using the supplied state manager.
 */
using Cyvotra.Common;

namespace Cyvotra.ViewModels.Factories
{
    public interface IProfileViewModelFactory
    {
        IProfileViewModel CreateViewModel(string contactId, bool isNativeContact, IStateManager stateManager);
    }
}
