/*
 * A contact list item that a selection list can tick and hide. Both properties raise change
 * notifications under their literal property names, so bound views refresh, and a rename must
 * update the strings too.
 */
namespace Cyvotra.ViewModels
{
    using System.Windows;

    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public class ContactSelectionItemViewModel : ContactsListItemViewModel
    {
        private bool isSelected;
        private Visibility visibility;

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }

        public Visibility Visibility
        {
            get
            {
                return this.visibility;
            }

            set
            {
                this.visibility = value;
                this.NotifyPropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// The parameterless constructor loads no contact and only calls Verify.IsInDesignTool.
        /// </summary>
        public ContactSelectionItemViewModel()
        {
            Verify.IsInDesignTool();
        }

        public ContactSelectionItemViewModel(string contactId, IContactsService contactsService, INavigationService navigationService)
            : base(contactId, contactsService, navigationService)
        {
            // Contacts with IsPstnContact set start collapsed, so the selection list does not show
            // them. Others keep the field's default Visibility value, which is Visible.
            if (this.IsPstnContact)
            {
                this.Visibility = Visibility.Collapsed;
            }
        }
    }
}
