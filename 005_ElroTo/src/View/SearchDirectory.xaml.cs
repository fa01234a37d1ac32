using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Cyvotra.Common;
using Cyvotra.Resources;
using Cyvotra.ViewModels;
using System;

namespace Cyvotra.View
{
    public partial class SearchDirectory : PhoneApplicationPage
    {
        private SearchDirectoryViewModel searchDirectoryViewModel;
        private string lastSearch;

        private const string LastSearchKey = "LastSearchKey";

        /// <summary>
        /// Static, so it is shared by every instance of this page. It records whether the search
        /// box had focus, so the orientation handler can give focus back after Focus() takes it
        /// away.
        /// </summary>
        private static bool isSearchBoxFocused = false;

        public SearchDirectory()
        {
            InitializeComponent();
            this.OrientationChanged += new EventHandler<OrientationChangedEventArgs>(OnOrientationChanged);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            bool initVm = false;
            // The view model is bound again only when it differs from the current DataContext.
            // initVm records a fresh bind, so a back navigation can rerun the last search.
            if (this.DataContext == null || !this.DataContext.Equals(App.ViewModelLocator.SearchDirectoryViewModel))
            {
                this.searchDirectoryViewModel = App.ViewModelLocator.SearchDirectoryViewModel;
                this.DataContext = this.searchDirectoryViewModel;
                initVm = true;
            }

            // State only has entries when OnNavigatingFrom saved them before tombstoning. This
            // restores the typed text and the last search term.
            if (State.Count >= 1)
            {
                TombstoneHelper.RestoreState(this, searchTextBox as TextBox);
                lastSearch = TombstoneHelper.RestoreState(this, LastSearchKey) as string;
            }

            // The text box is re-enabled here in case the page was left while a search was still
            // running.
            searchTextBox.IsHitTestVisible = true;


            // Restore the search controls when a search completes
            searchDirectoryViewModel.SubscribeSearchComplete(() =>
            {
                searchProgressBar.IsIndeterminate = false;
                searchTextBox.IsHitTestVisible = true;
            });


            // Any navigation other than Back resets the view model. A Back navigation with a
            // freshly bound view model reruns the saved search instead.
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                // Reset on NavigatingTo if we're not coming BACK from the search page
                searchDirectoryViewModel.Reset();
            }
            else if (initVm && !string.IsNullOrEmpty(lastSearch))
            {
                StartSearch(lastSearch);
            }
        }

        protected override void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // We override OnNavigatingFrom rather than OnBackKeyPress so we only clear state when absolutely necessary
            // This gets round OnNavigatingFrom being called multiple times when orientation is changed.
            base.OnNavigatingFrom(e);

            // Always clear the State collection before tombstoning
            this.State.Clear();

            // State is saved only when tombstoning is needed. lastSearch is stored only when it is
            // non-empty, so an empty term never comes back.
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, searchTextBox as TextBox);
                if (!string.IsNullOrEmpty(lastSearch))
                {
                    TombstoneHelper.SaveState(this, LastSearchKey, lastSearch);
                }
            }

            // lastSearch is cleared after saving. The next OnNavigatedTo only sees a term if it
            // was restored from State.
            lastSearch = String.Empty;
            searchProgressBar.IsIndeterminate = false;
            // This pairs with the SubscribeSearchComplete call in OnNavigatedTo.
            searchDirectoryViewModel.UnSubscribeSearchComplete();
        }

        private void StartSearch(string value)
        {
            // Null or empty text starts no search and leaves the controls unchanged.
            if (!string.IsNullOrEmpty(value))
            {
                searchProgressBar.IsIndeterminate = true;
                // The text box stays disabled until the search-complete callback enables it again.
                searchTextBox.IsHitTestVisible = false;

                // Remove focus from text box to dismiss keyboard
                Focus();

                // The term is stored before searching, so it can be tombstoned and rerun.
                lastSearch = value;
                searchDirectoryViewModel.SearchDirectory(value);
            }
        }

        private void PhoneTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                StartSearch(searchTextBox.Text);
            }
        }

        private void OnSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            ListBox chatListBox = (ListBox)sender;

            // Setting SelectedItem to null at the end raises SelectionChanged again, and this
            // return ignores that call.
            if (chatListBox.SelectedItem == null)
            {
                return;
            }

            ContactsListItemViewModel item = (ContactsListItemViewModel)chatListBox.SelectedItem;

            // Picking your own entry opens My Info instead of a conversation.
            if (searchDirectoryViewModel.MyContactId == item.ContactId)
            {
                NavigationHelper.Navigate(LocationStrings.VIEW_MYINFO);
            }
            else if (item.IsBlockedContact)
            {
                string message = string.Format(LocalizedStrings.ContactIsBlocked, item.RealName);
                // The contact is unblocked and the conversation opened only on OK. Cancel leaves
                // the contact blocked.
                if (MessageBox.Show(message, string.Empty, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    item.UnblockContact();
                    NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION,
                                            LocationStrings.PARAMETER_ID,
                                            item.ContactId);
                }
            }
            else
            {
                NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION,
                                        LocationStrings.PARAMETER_ID,
                                        item.ContactId);
            }
            // Clearing the selection lets the same item be picked again.
            chatListBox.SelectedItem = null;
        }

        void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // This code was puzzling to track down but the MessageBox.Show 
            // method seems to reset the current page's focus position. So 
            // workaround with setting to  a new location.
            Focus();


            // Here we are checking if a transition is active and we will 
            // cancel this because of an issue with XAML binding on the 
            // page while a transition is running. When the XAML binding 
            // is canceled, it will produce empty values for the page's
            // controls.
            RotateTransition rotateTransition = new RotateTransition();
            Microsoft.Phone.Controls.PhoneApplicationPage page =
              ((PhoneApplicationFrame)Application.Current.RootVisual).Content as Microsoft.Phone.Controls.PhoneApplicationPage;
            ITransition transition = rotateTransition.GetTransition(page);
            transition.Completed += delegate
            {
                //  Cleanup
                transition.Stop();
            };
            transition.Begin();

            // Focus() above moved focus to the page, so it is handed back to the search box if the
            // box had it.
            if (isSearchBoxFocused)
            {
                searchTextBox.Focus();
            }
        }

        #region Search Box Focus Tracking

        private void SearchTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            isSearchBoxFocused = true;
        }

        private void SearchTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            isSearchBoxFocused = false;
        }

        #endregion
    }
}
