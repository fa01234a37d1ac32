/*
 * Builds a contacts list item view model of type T from a contact id.
 */
namespace Cyvotra.ViewModels.Factories
{
    public interface IContactsListItemViewModelFactory<T> where T : ContactsListItemViewModel
    {
        T CreateViewModel(string contactId);
    }
}
