using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.ViewModels.Factories
{
    /// <summary>
    /// Builds ContactSelectionItemViewModel instances that share this factory's contacts and
    /// navigation services.
    /// </summary>
    public class ContactSelectionItemViewModelFactory : IContactsListItemViewModelFactory<ContactSelectionItemViewModel>
    {
        private readonly IContactsService contactsService;
        private readonly INavigationService navigationService;

        public ContactSelectionItemViewModelFactory(IContactsService contactsService, INavigationService navigationService)
        {
            // Only contactsService is checked; navigationService is passed to each view model as
            // given.
            VerifyArgument.IsNotNull(contactsService, "contactsService");    

            this.contactsService = contactsService;
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Implementation of the <see cref="IContactsListItemViewModelFactory"/> method. Returns a correctly initialized ViewModel
        /// for the passed Contact.
        /// </summary>
        /// <param name="contactId">A parameter which to initialize the view model with.</param>
        /// <returns>An initialized <see cref="ContactSelectionItemViewModel"/> instane.</returns>
        public ContactSelectionItemViewModel CreateViewModel(string contactId)
        {
            // Null and empty ids are rejected before a view model is built.
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            return new ContactSelectionItemViewModel(contactId, this.contactsService, this.navigationService);
        }
    }
}
