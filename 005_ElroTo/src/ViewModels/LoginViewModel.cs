namespace Cyvotra.ViewModels
{
    using System;
    using System.Windows.Input;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Settings;

    /// <summary>
    /// A simple View model for the LoginDialog class.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private readonly ILoginService loginService;
        private readonly User user = new User();
        private Action<bool, string, AuthenticationState> loginObserverAction;
        private ICommand onLoginCommand;
        private ICommand onCancelLoginCommand;
        private bool isSigningIn;

        /// <summary>
        /// Initializes a new instance of the LoginViewModel class.
        /// </summary>
        public LoginViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Initializes a new instance of the LoginViewModel class.
        /// </summary>
        /// <param name="loginService">Login service</param>
        public LoginViewModel(ILoginService loginService)
        {
            VerifyArgument.IsNotNull(loginService, "loginService");

            this.loginService = loginService;

            // update user name if possible
            this.UserName = AppSettings.PreviousCyvotraNameSetting;
        }

        /// <summary>
        /// Gets or sets the user name (Cyvotra name).
        /// </summary>
        public string UserName
        {
            get
            {
                return this.user.CyvotraName;
            }

            set
            {
                this.user.CyvotraName = value;
                this.NotifyPropertyChanged("Username");
                // CanSignIn depends on both fields and on IsSigningIn, so each of their setters
                // raises it as well.
                this.NotifyPropertyChanged("CanSignIn");
            }
        }

        /// <summary>
        /// Gets or sets the user password.
        /// </summary>
        public string Password
        {
            get
            {
                return this.user.Password;
            }

            set
            {
                this.user.Password = value;
                this.NotifyPropertyChanged("Password");
                this.NotifyPropertyChanged("CanSignIn");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the login is in progress.
        /// </summary>
        public bool IsSigningIn
        {
            get
            {
                return this.isSigningIn;
            }

            private set
            {
                this.isSigningIn = value;
                this.NotifyPropertyChanged("IsSigningIn");
                this.NotifyPropertyChanged("CanSignIn");
            }
        }

        /// <summary>
        /// Gets the URI for the problems signing in hyperlink button.
        /// </summary>
        public Uri ProblemsSigningInUri
        {
            get
            {
                return new Uri(LocalizedLinksHelper.LinkProblemsSigningIn);
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is possible to sign in.
        /// </summary>
        public bool CanSignIn
        {
            get
            {
                // Both fields must be non-empty and at least the minimum lengths from Constants.
                // Requiring that no sign-in is in progress also stops a second Login while one is
                // running.
                return this.IsUsernameValid() && this.IsPasswordValid() && !this.IsSigningIn;
            }
        }

        /// <summary>
        /// Gets the Login command.
        /// </summary>
        public ICommand Login
        {
            get
            {
                if (this.onLoginCommand == null)
                {
                    // The command is created on the first read and the same instance is reused
                    // after that.
                    this.onLoginCommand = new RelayCommand(this.OnLoginAction);
                }

                return this.onLoginCommand;
            }
        }

        /// <summary>
        /// Gets the CancelLogin command.
        /// </summary>
        public ICommand CancelLogin
        {
            get
            {
                if (this.onCancelLoginCommand == null)
                {
                    this.onCancelLoginCommand = new RelayCommand(this.OnCancelLoginAction);
                }

                return this.onCancelLoginCommand;
            }
        }

        /// <summary>
        /// Register for notification of log in events
        /// </summary>
        /// <param name="loginAction">Action for callback, for observing 'Login' status.</param>
        public void RegisterLoginObserver(Action<bool, string, AuthenticationState> loginAction)
        {
            VerifyArgument.IsNotNull(loginAction, "loginAction");

            // Only one observer is kept; registering another replaces the previous one.
            this.loginObserverAction = loginAction;
        }

        /// <summary>
        /// Clears the login observer
        /// </summary>
        public void ClearObserveLogin()
        {
            this.loginObserverAction = null;
        }

        /// <summary>
        /// Returns a text to be displayed to the user given a certain login error state.
        /// </summary>
        /// <param name="state">Login error state.</param>
        /// <returns>A string with the error to display to the user.</returns>
        private static string TextFromAuthenticationState(AuthenticationState state)
        {
            switch (state)
            {
                case AuthenticationState.UserNameOrPasswordIncorrect:
                    return LocalizedStrings.LoginPageErrorMsgIncorrectNameOrPwd;
                
                case AuthenticationState.AccountSuspended:
                    return LocalizedStrings.LoginPageErrorMsgAccountSuspended;
                
                // Every other state, including a network failure, shows the network error text.
                default:
                    return LocalizedStrings.LoginPageErrorMsgNetworkError;
            }
        }

        /// <summary>
        /// Verifies whether the user name's length satisfies requirements.
        /// </summary>
        /// <returns>True if the user name's length satisfies requirements, false otherwise.</returns>
        private bool IsUsernameValid()
        {
            return !string.IsNullOrEmpty(this.UserName) && (this.UserName.Length >= Constants.MinUsernameCharCount);
        }

        /// <summary>
        /// Verifies whether the password's length satisfies requirements.
        /// </summary>
        /// <returns>True if the password's length satisfies requirements, false otherwise.</returns>
        private bool IsPasswordValid()
        {
            return !string.IsNullOrEmpty(this.Password) && (this.Password.Length >= Constants.MinSignInPasswordCharCount);
        }

        /// <summary>
        /// Sign in action handler.
        /// </summary>
        private void OnLoginAction()
        {
            // Checked again here because the command is built without a can-execute check, so it
            // can be invoked regardless of CanSignIn.
            if (this.CanSignIn)
            {
                // IsSigningIn becomes true only when the service calls OnLoginStarted, not when
                // the request is made.
                this.loginService.Login(this.user.CyvotraName, this.user.Password, this.OnLoginStarted, this.OnLoginCompleted, this.OnLoginFailed);
            }
        }

        /// <summary>
        /// CancelLogin action handler.
        /// </summary>
        private void OnCancelLoginAction()
        {
            // IsSigningIn is cleared at once, without waiting for the service to confirm the
            // cancellation.
            this.loginService.CancelLogin();
            this.IsSigningIn = false;
        }

        /// <summary>
        /// On sign in started notification.
        /// </summary>
        private void OnLoginStarted()
        {
            this.IsSigningIn = true;
        }

        /// <summary>
        /// On sign in completed notification.
        /// </summary>
        private void OnLoginCompleted()
        {
            // Reset new sign in
            AppSettings.PreviousCyvotraNameSetting = this.UserName.ToLower();
            // The name is saved before the observer runs, so the observer already sees the updated
            // settings.
            AppSettings.UserHasLoggedOutSetting = false;
            EffectHelper.PlayLoginSound();
            if (this.loginObserverAction != null)
            {
                // Success is reported as true with an empty message and AuthenticationState.None.
                this.loginObserverAction(true, string.Empty, AuthenticationState.None);
            }

            // do not keep active account password during the session
            this.Password = string.Empty;

            // Clearing the password leaves CanSignIn false until a new password is typed.
            this.IsSigningIn = false;
        }
        
        /// <summary>
        /// On sign in failed notification.
        /// </summary>
        /// <param name="state">Error state</param>
        private void OnLoginFailed(AuthenticationState state)
        {
            if (this.loginObserverAction != null)
            {
                // Failure is reported as false with the user-facing text for the state, plus the
                // state itself.
                this.loginObserverAction(false, TextFromAuthenticationState(state), state);
            }

            this.IsSigningIn = false;
        }
    }
}
