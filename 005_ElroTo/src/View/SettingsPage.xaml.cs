/*
 * Settings page bound to the shared SettingsViewModel from App.ViewModelLocator, keeping the
 * selected pivot across tombstoning and routing its buttons to navigation or the web browser.
 * isLoadingPage is set on each non-New navigation and cleared by Loaded; while it is set, the back
 * key is cancelled. On leaving, State is emptied before the pivot is saved, and the save happens
 * only when TombstoneHelper.ShouldTombstone agrees, so OnNavigatedTo restores only a pivot saved
 * by that step.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Cyvotra.Resources;
using Cyvotra.ViewModels;
using Cyvotra.Common;

namespace Cyvotra.View
{
    public partial class SettingsPage : PhoneApplicationPage
    {
        private bool isLoadingPage;
        private enum SelectedPivot { General, About }

        public SettingsPage()
        {
            InitializeComponent();
            Loaded += (sender, e) => isLoadingPage = false;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
// Patch work around for WP7 AutoChangeOrientation bug
// Based on http://social.msdn.microsoft.com/Forums/en-au/Offline/thread/efad3ff3-7237-4c74-8cba-c977e2cd72de?prof=required
            SupportHyperlinkButton.IsHitTestVisible = true;

            isLoadingPage = (e.NavigationMode != NavigationMode.New);

            base.OnNavigatedTo(e);

            if (this.State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, Pivot);
            }

            // Reassigns only when the page is not already bound to the locator's instance, so an
            // existing binding to that same instance is left untouched.
            if (DataContext == null ||
                DataContext != App.ViewModelLocator.SettingsViewModel)
            {
                DataContext = App.ViewModelLocator.SettingsViewModel;
            }
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);

            this.State.Clear();

            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, Pivot);
            }
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private void AttributionsButton_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            NavigationHelper.Navigate(LocationStrings.VIEW_ATTRIBUTIONS);
        }

        /// <summary>
        /// Hit testing switched off here is turned back on when OnNavigatedTo runs again on return
        /// to the page.
        /// </summary>
        private void SupportHyperlinkButton_Click(object sender, RoutedEventArgs e)
        {
// Patch work around for WP7 AutoChangeOrientation bug
// Based on http://social.msdn.microsoft.com/Forums/en-au/Offline/thread/efad3ff3-7237-4c74-8cba-c977e2cd72de?prof=required
            SupportHyperlinkButton.IsHitTestVisible = false;
        }

        private void SendFeedbackButton_Click(object sender, RoutedEventArgs e)
        {
            // GlobalStrings.URL_SEND_FEEDBACK is used as a format string, and the application
            // version fills its placeholder before the Uri is built.
            string request = string.Format(GlobalStrings.URL_SEND_FEEDBACK, ApplicationVersion.Version);

            Uri uri = new Uri(request);
            WebBrowserHelper.TryNavigateTo(uri);
        }
    }
}
