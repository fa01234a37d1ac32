/*
 * Performs the logout and then moves on to the login page. On load, the page empties the back
 * stack, starts the view model's logout command and listens for the frame becoming unobscured.
 * When the view model reports the logout through the registered observer, the page records it and
 * navigates to login. The unobscured handler repeats that navigation for a logout that finished
 * while the app was obscured.
 */
namespace Cyvotra.View
{
    using System;
    using System.Windows;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.ViewModels;
    

    public partial class LogoutPage : PhoneApplicationPage
    {
        private bool hasLoggedOut;

        public LogoutPage()
        {
            InitializeComponent();
            this.Loaded += (s, e) =>
            {
                NavigationHelper.ClearBackStack();
                LogoutViewModel.Logout.Execute(null);
                
                var frame = Application.Current.RootVisual as PhoneApplicationFrame;
                frame.Unobscured += this.ApplicationUnobscured;
            };
        }

        private LogoutViewModel LogoutViewModel
        {
            get { return this.DataContext as LogoutViewModel; }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            bool reloginRequired = false;
            if (this.DataContext == null || !this.DataContext.Equals(App.ViewModelLocator.LogoutViewModel))
            {
                this.DataContext = App.ViewModelLocator.LogoutViewModel;
                // A freshly bound view model on a navigation the page did not start means no
                // logout was started from here, so the login page is opened directly.
                reloginRequired = !e.IsNavigationInitiator;
            }

            hasLoggedOut = false;
            LogoutViewModel.RegisterLogoutObserver(OnLogOutAction);

            if (reloginRequired)
            {
                TryNavigateToLoginPage();
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Clearing the observer stops a logout that finishes after leaving from calling back
            // into this page.
            LogoutViewModel.ClearLogoutObserver();
        }

        private void OnLogOutAction()
        {
            hasLoggedOut = true;
            TryNavigateToLoginPage();
        }

        private static void TryNavigateToLoginPage()
        {
            // Navigation runs on the UI thread and only while this page is still displayed, so a
            // late callback cannot pull the user away from another page.
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                var currentPhoneApplicationFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                if (currentPhoneApplicationFrame != null && currentPhoneApplicationFrame.Content is LogoutPage)
                {
                    try
                    {
                        // An InvalidOperationException from this navigation is ignored; the
                        // unobscured handler may try again later.
                        NavigationHelper.Navigate(LocationStrings.VIEW_LOGIN);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            });
        }

        void ApplicationUnobscured(object sender, EventArgs e)
        {
            if (hasLoggedOut)
            {
                TryNavigateToLoginPage();
            }
        }
    }
}
