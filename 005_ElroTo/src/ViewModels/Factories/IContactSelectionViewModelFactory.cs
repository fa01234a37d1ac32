using Cyvotra.Services.Interfaces;
using System.Collections.Generic;

namespace Cyvotra.ViewModels.Factories
{
    /// <summary>
    /// The longer overload decides which contact ids get special treatment; the shorter one leaves
    /// that entirely to the implementation.
    /// </summary>
    public interface IContactSelectionViewModelFactory
    {
        /// <summary>
        /// Creates a ContactSelectionViewModel.
        /// </summary>
        /// <param name="specialTreatedContacts">The list that should be used to determine whether a contact is special treated or not.</param>
        /// <param name="hideSpecialTreatedContacts">Indicates whether special treated contacts should get a list item or not.</param>
        /// <param name="selectSpecialTreatedContacts">Indicates whether special treated contacts should come preselected.</param>
        ContactSelectionViewModel CreateViewModel(ContactListType contactListType, IList<string> specialTreatedContacts, bool hideSpecialTreatedContacts, bool selectSpecialTreatedContacts);

        /// <summary>
        /// Creates a ContactSelectionViewModel.
        /// </summary>
        ContactSelectionViewModel CreateViewModel(ContactListType contactListType);
    }
}
