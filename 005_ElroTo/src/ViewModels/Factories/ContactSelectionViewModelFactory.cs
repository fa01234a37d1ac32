/*
 * Builds ContactSelectionViewModel instances from a contacts service and an item factory, which
 * are checked for null once and then shared by every view model it creates. One overload passes
 * the caller's list of specially treated contact ids and the flags for hiding or preselecting
 * them; the other leaves all three out.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class ContactSelectionViewModelFactory : IContactSelectionViewModelFactory
    {
        private readonly IContactsService contactsService;
        private readonly ContactSelectionItemViewModelFactory itemViewModelFactory;

        public ContactSelectionViewModelFactory(IContactsService contactsService, ContactSelectionItemViewModelFactory itemViewModelFactory)
        {
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(itemViewModelFactory, "itemViewModelFactory");

            this.contactsService = contactsService;
            this.itemViewModelFactory = itemViewModelFactory;
        }

        public ContactSelectionViewModel CreateViewModel(ContactListType contactListType, System.Collections.Generic.IList<string> specialTreatedContacts, bool hideSpecialTreatedContacts, bool selectSpecialTreatedContacts)
        {
            // The list must not be null, but it may be empty; the two flags are then passed on
            // with nothing to act on.
            VerifyArgument.IsNotNull(specialTreatedContacts, "specialTreatedContacts");

            return new ContactSelectionViewModel(this.contactsService, contactListType, specialTreatedContacts, hideSpecialTreatedContacts, selectSpecialTreatedContacts, this.itemViewModelFactory);
        }

        public ContactSelectionViewModel CreateViewModel(ContactListType contactListType)
        {
            return new ContactSelectionViewModel(this.contactsService, contactListType, itemViewModelFactory);
        }
    }
}
