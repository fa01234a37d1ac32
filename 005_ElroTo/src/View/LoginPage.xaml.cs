/*
 * Drives the login screen: on arrival it binds the page to the shared login view model and
 * registers a completion callback, and it starts sign-in from the button or the Enter key in the
 * password box. The callback either navigates home or shows one error dialog per attempt. Username
 * and password survive tombstoning through the page State dictionary, saved in OnNavigatingFrom
 * and restored in OnNavigatedTo. Orientation changes swap between two hard-coded layouts and play
 * a rotate transition chosen from the previous and the new orientation.
 */
namespace Cyvotra.View
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;

    using Microsoft.Phone.Controls;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.ViewModels;

    /// <summary>
    /// Used to represent the page of login.
    /// </summary>
    public partial class LoginPage
    {
        /// <summary>
        /// Orientation before the latest change, first taken in the constructor; the orientation
        /// handler reads it to pick a rotation direction and then overwrites it.
        /// </summary>
        private PageOrientation lastOrientation;
        /// <summary>
        /// True from a non-Back arrival until the Loaded event fires; while it is set,
        /// OnBackKeyPress cancels every Back press.
        /// </summary>
        private bool isLoadingPage;
        /// <summary>
        /// Limits ViewModel_LoginCompleted to one error dialog per sign-in attempt; it is reset to
        /// false just before each Login command runs.
        /// </summary>
        private bool failedLoginDealtWith;

        /// <summary>
        /// Unchecked cast of DataContext, so it is valid only after OnNavigatedTo has assigned the
        /// locator's view model; any other non-null type throws InvalidCastException.
        /// </summary>
        private LoginViewModel LoginViewModel
        {
            get
            {
                return (LoginViewModel)this.DataContext;
            }
        }

        /// <summary>
        /// Initializes a new instance of the LoginPage class.
        /// </summary>
        public LoginPage()
        {
            this.InitializeComponent();
            this.Loaded += (sender, e) => { this.isLoadingPage = false; };
            this.lastOrientation = this.Orientation;
        }

        /// <summary>
        /// This method is invoked when the page is loaded to reflect the data changes.
        /// </summary>
        /// <param name="e">EventArgs parameter.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A Back arrival leaves the flag false, so Back works at once on return; other
            // arrivals block Back until Loaded clears the flag.
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;
            base.OnNavigatedTo(e);
            // Reassigns only when the context is missing or differs, so an already bound view
            // model is not set again.
            if (this.DataContext == null || !this.DataContext.Equals(App.ViewModelLocator.LoginViewModel))
            {
                this.DataContext = App.ViewModelLocator.LoginViewModel;
            }

            // Paired with ClearObserveLogin in OnNavigatedFrom, so the callback is registered for
            // each visit.
            this.LoginViewModel.RegisterLoginObserver(this.ViewModel_LoginCompleted);

            // A non-empty State means values saved in OnNavigatingFrom are being restored; a fresh
            // visit finds it empty.
            if (this.State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, this.UsernameTextBox);
                TombstoneHelper.RestoreState(this, this.PasswordBox);
            }

            NavigationHelper.ClearBackStack();

            this.ControlsFadeAnimation.Begin();
        }

        /// <summary>
        /// This method is invoked before the page is navigated away to store the user input data.
        /// </summary>
        /// <param name="e">NavigatingCancelEventArgs parameter.</param>
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);

            // It is better to always star over when navigating
            // away from this page.
            this.State.Clear();

            // State was cleared just above, so when ShouldTombstone returns false nothing is kept
            // and the next arrival starts with empty fields.
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, this.UsernameTextBox);
                TombstoneHelper.SaveState(this, this.PasswordBox);
            }
        }

        /// <summary>
        /// This method is invoked after a page becomes no longer the active page in a PhoneApplicationFrame.
        /// </summary>
        /// <param name="e">NavigationEventArgs parameter.</param>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            this.LoginViewModel.ClearObserveLogin();
        }

        /// <summary>
        /// This method is invoked when the hardware Back key is pressed.
        /// </summary>
        /// <param name="e">CancelEventArgs parameter.</param>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            VerifyArgument.IsNotNull(e);

            // During loading, Back is cancelled outright and the sign-in check below is skipped.
            if (this.isLoadingPage)
            {
                e.Cancel = true;
                return;
            }

            // Back during a sign-in cancels the login and keeps the page. Otherwise base is not
            // called and Cancel stays unchanged, so the Back press goes ahead.
            if (this.LoginViewModel.IsSigningIn)
            {
                this.LoginViewModel.CancelLogin.Execute(null);
                e.Cancel = true;
                base.OnBackKeyPress(e);
            }
        }

        private void CreateAccountButtonClick(object sender, RoutedEventArgs e)
        {
            // Only an OK result opens the sign-up link; any other result opens nothing.
            MessageBoxResult result = MessageBox.Show(LocalizedStrings.CreateAccountNotification, string.Empty, MessageBoxButton.OK);

            if (result == MessageBoxResult.OK)
            {
                WebBrowserHelper.TryNavigateTo(new Uri(LocalizedLinksHelper.LinkCreateAccount));
            }
        }

        private void UsernameTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the username box only moves focus; sign-in starts from Enter in the
            // password box.
            if (e.Key == Key.Enter)
            {
                this.PasswordBox.Focus();
            }
        }

        /// <summary>
        /// Puts the password panel beside the username panel in row 0, column 1. Two 388-wide
        /// panels sit in the 776-wide grid, which with 12-pixel side margins fills the 800-pixel
        /// width.
        /// </summary>
        private void SetLandscapeModeUIValues()
        {
            this.ContainerPanel.Width = 800;
            this.ContainerPanel.Height = 480;
            this.ContainerPanel.Margin = new Thickness(0, 0, 0, 0);

            this.Logo.Margin = new Thickness(24, 24, 0, 0);

            this.ProgressBarStackPanel.Height = 20;
            this.InputFieldGrid.Width = 776;
            this.InputFieldGrid.Margin = new Thickness(12, -20, 12, 0);

            this.ProblemsSigningInButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            this.ProblemsSigningInButton.Margin = new Thickness(102, 21, 0, 0);
            this.ProblemsSigningInButton.Width = 388;

            Grid.SetRow(this.PasswordStackPanel, 0);
            Grid.SetColumn(this.PasswordStackPanel, 1);

            this.UsernameStackPanel.Width = 388;
            this.PasswordStackPanel.Width = 388;

            this.CreateAccountButton.Width = 274;
        }

        /// <summary>
        /// Sets the same properties as the landscape method, so each switch fully replaces the
        /// other layout. It also sets the progress bar panel margin, which landscape leaves as it
        /// is. The password panel is stacked under the username panel in row 1.
        /// </summary>
        private void SetPortraitModeUIValues()
        {
            this.ContainerPanel.Width = 480;
            this.ContainerPanel.Height = 800;
            this.ContainerPanel.Margin = new Thickness(0, 32, 0, 0);

            this.Logo.Margin = new Thickness(24, 18, 0, 0);

            this.ProgressBarStackPanel.Margin = new Thickness(24, 0, 24, 0);
            this.ProgressBarStackPanel.Height = 32;
            this.InputFieldGrid.Width = 456;
            this.InputFieldGrid.Margin = new Thickness(12, 0, 12, 0);

            this.ProblemsSigningInButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            this.ProblemsSigningInButton.Margin = new Thickness(-12, 21, 0, 0);
            this.ProblemsSigningInButton.Width = 229;

            Grid.SetRow(this.PasswordStackPanel, 1);
            Grid.SetColumn(this.PasswordStackPanel, 0);

            this.UsernameStackPanel.Width = 456;
            this.PasswordStackPanel.Width = 456;

            this.CreateAccountButton.Width = 228;
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            PageOrientation newOrientation = e.Orientation;

            RotateTransition transition = new RotateTransition();

            // Orientations not listed here, such as PortraitDown, change no layout and keep the
            // transition's default mode.
            switch (newOrientation)
            {
                case PageOrientation.Portrait:
                case PageOrientation.PortraitUp:
                    this.SetPortraitModeUIValues();
                    // Example: LandscapeLeft to PortraitUp turns 90 degrees counterclockwise; a
                    // portrait arrival from any other orientation turns 90 degrees clockwise.
                    transition.Mode = this.lastOrientation == PageOrientation.LandscapeLeft ? RotateTransitionMode.In90Counterclockwise : RotateTransitionMode.In90Clockwise;
                    break;
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeRight:
                    this.SetLandscapeModeUIValues();
                    // From PortraitUp this turns 90 degrees counterclockwise; from anything else,
                    // for example LandscapeLeft, it turns 180 degrees clockwise.
                    transition.Mode = this.lastOrientation == PageOrientation.PortraitUp ? RotateTransitionMode.In90Counterclockwise : RotateTransitionMode.In180Clockwise;
                    break;
                case PageOrientation.LandscapeLeft:
                    this.SetLandscapeModeUIValues();
                    // Coming from LandscapeRight is a flip, so 180 degrees; any other source turns
                    // 90 degrees clockwise.
                    transition.Mode = this.lastOrientation == PageOrientation.LandscapeRight ? RotateTransitionMode.In180Counterclockwise : RotateTransitionMode.In90Clockwise;
                    break;
            }

            // The transition targets the page currently shown by the root frame; the cast throws
            // if RootVisual is not a PhoneApplicationFrame.
            var phoneApplicationPage = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;

            var transitionExecutor = transition.GetTransition(phoneApplicationPage);
            transitionExecutor.Completed += (s, args) =>
            {
                transitionExecutor.Stop();
            };

            transitionExecutor.Begin();

            // Recorded only after the transition starts, so the mode above was computed against
            // the previous orientation.
            this.lastOrientation = newOrientation;
        }

        private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Reset before starting so a failure from this new attempt can show its dialog.
                this.failedLoginDealtWith = false;
                this.LoginViewModel.Login.Execute(null);
            }
        }

        private void LoginProgressBar_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.loginProgressBar != null)
            {
                // The binding path resolves against the inherited DataContext, the login view
                // model, so the bar animates while IsSigningIn is true.
                this.loginProgressBar.SetBinding(PerformanceProgressBar.IsIndeterminateProperty, new System.Windows.Data.Binding("IsSigningIn"));
            }
        }

        /// <summary>
        /// On success it navigates home immediately. On failure only the first report per attempt
        /// shows a dialog, marshalled through DispatcherHelper onto the UI thread.
        /// </summary>
        private void ViewModel_LoginCompleted(bool success, string loginFailedMsg, AuthenticationState state)
        {
            if (success)
            {
                NavigationHelper.Navigate(LocationStrings.VIEW_HOME_SCREEN);
            }
            else
            {
                if (!this.failedLoginDealtWith)
                {
                    this.failedLoginDealtWith = true;

                    DispatcherHelper.InvokeOnUiThread(() =>
                    {
                        MessageBoxResult error = MessageBox.Show(loginFailedMsg, LocalizedStrings.LoginPageErrorMsgLoginFailed, MessageBoxButton.OK);

                        // The help link opens only for a suspended account, and only after the
                        // user confirms the dialog with OK.
                        if (error == MessageBoxResult.OK && state == AuthenticationState.AccountSuspended)
                        {
                            OpenAccountBlockedHelpLink();
                        }
                    });
                }
            }
        }

        private static void OpenAccountBlockedHelpLink()
        {
            WebBrowserHelper.TryNavigateTo(new Uri(LocalizedLinksHelper.LinkAccountBlocked));
        }

        private void SignInButton_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as the Enter key in the password box: re-arm the error dialog, then
            // run the Login command.
            this.failedLoginDealtWith = false;
            this.LoginViewModel.Login.Execute(null);
        }
    }
}
