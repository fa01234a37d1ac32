/*
 * Event data that carries the id of the contact whose list item view model was updated.
 */
namespace Cyvotra.ViewModels
{
    using System;

    public class ContactListItemViewModelUpdatedEventArgs : EventArgs
    {
        public ContactListItemViewModelUpdatedEventArgs(string contactId)
        {
            this.ContactId = contactId;
        }

        public string ContactId { get; set; }
    }
}
