/*
 * Lists blocked contacts and lets the user unblock one by tapping it. OnNavigatedTo binds the page
 * to the shared blocked-users view model from the locator. On any navigation except Back, the back
 * key is swallowed until Loaded clears the loading flag. Picking a contact asks for confirmation,
 * unblocks it through the view model and opens that contact's conversation.
 */
namespace Cyvotra.View
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.ViewModels;

    public partial class BlockedContactsPage : PhoneApplicationPage
    {
        private bool isLoadingPage;

        public BlockedContactsPage()
        {
            InitializeComponent();
            Loaded += (sender, e) => this.isLoadingPage = false;
        }

        private BlockedContactsViewModel ViewModel 
        {
            get { return DataContext as BlockedContactsViewModel; }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Returning with Back does not arm the guard; any other navigation mode blocks the
            // back key until Loaded resets the flag.
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;
            base.OnNavigatedTo(e);

            // DataContext is reassigned only when it differs, so returning to the page leaves
            // existing bindings in place.
            if (DataContext == null || !DataContext.Equals(App.ViewModelLocator.BlockedUsersViewModel))
            {
                DataContext = App.ViewModelLocator.BlockedUsersViewModel;
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var metroItemsControl = sender as ListBox;
            var selectedBlockedContact = metroItemsControl.SelectedItem as ContactsListItemViewModel;

            if (selectedBlockedContact != null)
            {
                var unblockText = string.Format(LocalizedStrings.ContactIsBlocked, selectedBlockedContact.RealName);
                if (MessageBox.Show(unblockText, string.Empty, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    ViewModel.UnblockContact(selectedBlockedContact);
                    NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, LocationStrings.PARAMETER_ID, selectedBlockedContact.ContactId);
                }

                // Clearing the selection lets the same contact be tapped again, because re-tapping
                // a selected item raises no SelectionChanged. The reset re-enters this handler
                // with no selected item, which the null check skips.
                metroItemsControl.SelectedIndex = -1;
            }
        }
    }
}
