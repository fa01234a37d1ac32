/*
 * Hands out profile view models keyed by contact id. The isNativeContact flag chooses between a
 * native contacts service and the regular one, and both choices write into one shared dictionary.
 */
namespace Cyvotra.ViewModels.Factories
{
    using System.Collections.Generic;
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class ProfileViewModelFactory : IProfileViewModelFactory
    {
        private readonly IContactsService contactsService;
        private readonly IContactsService nativeContactsService;
        /// <summary>
        /// Shared by both branches, so a native profile and a regular profile with the same contact
        /// id use the same key.
        /// </summary>
        private readonly Dictionary<string, ProfileViewModel> instances = new Dictionary<string, ProfileViewModel>();

        public ProfileViewModelFactory(IContactsService contactsService, IContactsService nativeContactsService)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");

            this.contactsService = contactsService;
            this.nativeContactsService = nativeContactsService;
        }

        public IProfileViewModel CreateViewModel(string contactId, bool isNativeContact, IStateManager stateManager)
        {
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");
            VerifyArgument.IsNotNull(stateManager, "stateManager");

            // Native contacts go through instances.Create and other contacts through
            // instances.GetOrCreate. Each lambda captures contactId, stateManager and one of the
            // two services, and the view model is built only when the lambda runs.
            return isNativeContact ? instances.Create(contactId, () => new ProfileViewModel(contactId, this.nativeContactsService, stateManager)) : instances.GetOrCreate(contactId, () => new ProfileViewModel(contactId, this.contactsService, stateManager));
        }
    }
}
