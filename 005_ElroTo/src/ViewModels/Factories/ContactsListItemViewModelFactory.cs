/*
 * Creates one ContactsListItemViewModel per contact id and hands each the contacts and navigation
 * services received at construction. A new instance is built on every call, and nothing is cached.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class ContactsListItemViewModelFactory : IContactsListItemViewModelFactory<ContactsListItemViewModel>
    {
        private readonly IContactsService contactsService;
        private readonly INavigationService navigationService;

        public ContactsListItemViewModelFactory(IContactsService contactsService, INavigationService navigationService)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");

            this.contactsService = contactsService;
            this.navigationService = navigationService;
        }

        public ContactsListItemViewModel CreateViewModel(string contactId)
        {
            // An empty id is rejected as well as a null one, so callers must leave out blank ids
            // before creating items.
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            return new ContactsListItemViewModel(contactId, contactsService, navigationService);
        }
    }
}
