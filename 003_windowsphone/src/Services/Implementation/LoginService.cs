using System;
using System.Windows.Threading;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    /// <summary>
    /// Wraps the account facade's login and logout. It turns account status changes into callbacks
    /// to the UI and applies a timeout to each login attempt.
    /// </summary>
    public sealed class LoginService : ILoginService
    {
        private readonly ThreadSafeHashSet<Action> observedLoginCompletionActions = new ThreadSafeHashSet<Action>();
        private readonly ThreadSafeHashSet<Action> serverSideLogoutActions = new ThreadSafeHashSet<Action>();

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("LoginService");
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

        private readonly IAccountFacade userAccount;

        private Action loginCompletedAction = () => { };
        private Action logoutCompletingExclusiveAction = () => { };
        private Action<AuthenticationState> loginFailedAction = _ => { };
        private Action logoutCompletedAction = () => { };
        private Action logoutCompletedExclusiveAction = () => { };

        private DispatcherTimer loginTimeoutTimer;
        /// <summary>
        /// Both flags stay set until the next login starts or a login succeeds. While either is
        /// set, a requested logout is not reported to the logout completion actions.
        /// </summary>
        private bool isCancellingLogin;
        private bool loginTimedOut;

        public LoginService(IAccountFacade accountFacade)
        {
            VerifyArgument.IsNotNull(accountFacade);

            this.userAccount = accountFacade;
            userAccount.AccountPropertyChanged += this.OnUserAccountPropertyChange;
            // Registered so that Dispose detaches the handler and the account no longer holds this
            // service.
            this.delegatedDisposables.Add(() => userAccount.AccountPropertyChanged -= this.OnUserAccountPropertyChange);
        }

        public void Dispose()
        {
            // The guard turns a second Dispose call into a no-op.
            if (!this.disposeGuard.CanDispose)
            {
                return;
            }

            this.delegatedDisposables.Dispose();
        }

        /// <summary>
        /// The returned disposable unregisters the action. After a successful login all
        /// registrations are dropped anyway.
        /// </summary>
        public IDisposable ObserveLoginCompletion(Action completedAction)
        {
            VerifyArgument.IsNotNull(completedAction, "completedAction");

            this.observedLoginCompletionActions.Add(completedAction);

            return Disposable.Create(() => observedLoginCompletionActions.Remove(completedAction));
        }

        /// <summary>
        /// Exclusive: each call replaces the previous action rather than adding to it, so only the
        /// last caller is notified.
        /// </summary>
        public void ObserveExclusiveLogoutCompletingAction(Action completingAction)
        {
            VerifyArgument.IsNotNull(completingAction, "completingAction");

            this.logoutCompletingExclusiveAction = completingAction;
        }

        public IDisposable SetServerSideLogoutHandlerAction(Action serverSideLogoutAction)
        {
            VerifyArgument.IsNotNull(serverSideLogoutAction, "serverSideLogoutAction");
            
            this.serverSideLogoutActions.Add(serverSideLogoutAction);

            return Disposable.Create(() => this.serverSideLogoutActions.Remove(serverSideLogoutAction));
        }

        /// <summary>
        /// Exclusive like the completing action: the last registered action wins.
        /// </summary>
        public void ObserveExclusiveLogoutCompletedAction(Action completedAction)
        {
            VerifyArgument.IsNotNull(completedAction, "completedAction");

            this.logoutCompletedExclusiveAction = completedAction;
        }

        public void Login(
            string userName,
            string password,
            Action startedAction,
            Action completedAction,
            Action<AuthenticationState> failedAction)
        {
            VerifyArgument.IsNotNullOrEmpty(userName, "userName");
            VerifyArgument.IsNotNullOrEmpty(password, "password");
            VerifyArgument.IsNotNull(startedAction, "startedAction");
            VerifyArgument.IsNotNull(completedAction, "completedAction");
            VerifyArgument.IsNotNull(failedAction, "failedAction");

            InitializeLogin(userName, startedAction, completedAction, failedAction);

            // A password login always saves the password and enables automatic login.
            const bool savePassword = true;
            const bool autoLogin = true;

            userAccount.LoginWithPassword(password, savePassword, autoLogin);
        }

        public void DefaultLogin(
            string userName,
            Action startedAction,
            Action completedAction,
            Action<AuthenticationState> failedAction)
        {
            VerifyArgument.IsNotNullOrEmpty(userName, "userName");
            VerifyArgument.IsNotNull(startedAction, "startedAction");
            VerifyArgument.IsNotNull(completedAction, "completedAction");
            VerifyArgument.IsNotNull(failedAction, "failedAction");

            InitializeLogin(userName, startedAction, completedAction, failedAction);

            // No password is passed here; the account is logged in with the user name given to
            // InitializeAccount.
            userAccount.Login();
        }

        public void CancelLogin()
        {
            // Set before Logout(false) so the resulting LoggedOut notification does not run the
            // logout completion actions. A failure reason arriving instead reaches only the no-op
            // failure action.
            this.isCancellingLogin = true;
            StopLoginTimeoutTimer();
            
            this.loginCompletedAction = () => { }; // out of paranoia, not strictly necessary, explained in the code comments below
            this.loginFailedAction = _ => { }; // out of paranoia, not strictly necessary, explained in the code comments below

            // We call logout (but without setting the flag that the flag that only resets the password). This causes
            // endpoint change notifications (including going offline) that we treat as an internal logout (i.e. we
            // do not do a full logout, which we could accidentally trigger, for example, if we canceled then
            // immediately logged in again (in which case the logout could wait for the login to complete) then
            // an async notifier event might trigger a full logout). but we also ignore the logout notification
            // by clearing out first the completion action (about to be done) and the failure action. We can't
            // just to a plain logout without password resetting, because we need to get out of the
            // NativeAccountStatus.LoggingIn state. It is a bit untidy but you never know...
            userAccount.Logout(false);
        }

        public void Logout(Action completedAction)
        {
            VerifyArgument.IsNotNull(completedAction, "completedAction");
            VerifyInvariant.IsNotNull(this.userAccount);

            this.logoutCompletedAction = completedAction;

            // The exclusive completing action runs before the account logout starts. The
            // completion action is stored first so it is in place when the LoggedOut notification
            // arrives.
            logoutCompletingExclusiveAction();
            userAccount.Logout(true);
        }

        private void InitializeLogin(string username, Action startedAction, Action completedAction, Action<AuthenticationState> failedAction)
        {
            // Both flags are reset before the account is touched; otherwise a cancel or timeout
            // from an earlier attempt would suppress this attempt's logout handling.
            this.loginTimedOut = false;
            this.isCancellingLogin = false;
            startedAction();
            userAccount.InitializeAccount(username);
            loginCompletedAction = completedAction;
            this.loginFailedAction = failedAction;
            // The timer starts only after this attempt's callbacks are stored, so a tick always
            // fails the current attempt.
            StartLoginTimeoutTimer();
        }

        private void StartLoginTimeoutTimer()
        {
            // The timer is created and its Tick handler attached only once. Later logins reuse it,
            // so the handler is never attached twice.
            if (this.loginTimeoutTimer == null)
            {
                this.loginTimeoutTimer = new DispatcherTimer();
                this.loginTimeoutTimer.Interval = TimeSpan.FromSeconds(Constants.LoginTimeout);
                this.loginTimeoutTimer.Tick += this.LoginTimeoutTimer_Tick;
            }

            this.loginTimeoutTimer.Start();
        }

        /// <summary>
        /// Runs on each timeout tick. The failure callback is captured before being replaced with a
        /// no-op, so it is called exactly once, after the logout, with LoginTimedOut. Any later
        /// asynchronous failure or completion notification for this attempt then finds only no-ops.
        /// </summary>
        private void LoginTimeoutTimer_Tick(object sender, EventArgs e)
        {
            StopLoginTimeoutTimer();
            // Set before calling Logout so the LoggedOut notification it causes skips the logout
            // completion actions.
            this.loginTimedOut = true;
            var timedOutAction = loginFailedAction;

            // Last minute paranoia (very unlikely but appears to actually happen): Stop anything from happening...
            this.loginFailedAction = _ => { };
            this.loginCompletedAction = () => { };

            // Do full logout but with extreme prejudice; and last-minute clearing of actions
            // (paranoia). We clear the actions so that when the Logout call does an
            // asynchronous callback, then logically we'll be running outside the timeout condition, but
            // we want to do nothing on the basis that we've already told the user that
            // something happened (the timeout).
            this.userAccount.Logout(false);

            // Although not strictly necessary, this means penultimate (pre-paranoia) logout event (above) will not be
            // handled, because we will have canceled the login, and set the login time out flag.
            timedOutAction(AuthenticationState.LoginTimedOut);
        }

        private void StopLoginTimeoutTimer()
        {
            // DispatcherTimer belongs to a dispatcher, so its state is checked and it is stopped
            // on the UI thread, not on the thread that raised the account event.
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                if (this.loginTimeoutTimer != null && this.loginTimeoutTimer.IsEnabled)
                {
                    this.loginTimeoutTimer.Stop();
                }
            });
        }

        private void OnUserAccountPropertyChange(object sender, Cyvotra.Events.AccountPropertyChangedEventArgs e)
        {
            if (e.PropertyType == PropertyType.AccountStatus)
            {
                HandleAccountStatusPropertyChanged(e.NewStatus);
            }        
        }

        /// <summary>
        /// Several native reasons collapse into one state. For example, InvalidCyvotraName and
        /// IncorrectPassword both become UserNameOrPasswordIncorrect, and TooManyLoginAttempts
        /// gives the same NetworkError as any unlisted reason.
        /// </summary>
        private static AuthenticationState LogoutReasonFromFacade(NativeLogoutReason reason)
        {
            switch (reason)
            {
                case NativeLogoutReason.None:
                    return AuthenticationState.None;
                case NativeLogoutReason.LogoutCalled:
                    return AuthenticationState.LoggedOut;
                case NativeLogoutReason.InvalidCyvotraName:
                case NativeLogoutReason.IncorrectPassword:
                    return AuthenticationState.UserNameOrPasswordIncorrect;
                case NativeLogoutReason.AccountSuspended:
                    return AuthenticationState.AccountSuspended;
                case NativeLogoutReason.PasswordHasChanged:
                    return AuthenticationState.PasswordHasChanged;
                case NativeLogoutReason.TooManyLoginAttempts:
                    return AuthenticationState.NetworkError;
                default:
                    return AuthenticationState.NetworkError;
            }
        }

        private void HandleAccountStatusPropertyChanged(AccountStatus newStatus)
        {
            switch (newStatus)
            {
                case AccountStatus.LoggedOut:
                    var logoutReason = LogoutReasonFromFacade(userAccount.NativeLogoutReason);
                    // None is ignored. LoggedOut means a requested logout. PasswordHasChanged goes
                    // to the server-side handlers and not to the login failure action. Every other
                    // reason is treated as a failed login attempt.
                    switch (logoutReason)
                    {
                        case AuthenticationState.None:
                            break;
                        case AuthenticationState.LoggedOut:

                            // Although we may have requested a logout with leaving the login cancelled state, or time-out state
                            // in the login service, we also clear the actions immediately given to us by the UI, we don't
                            // do all the full-on email/password/session/notification/lastSynced state clean-up, because
                            // we may attempt an immediate login (e.g. on a cancel or time-out).
                            if (!this.isCancellingLogin && !this.loginTimedOut)
                            {
                                logoutCompletedExclusiveAction();
                                logoutCompletedAction();
                            }
                            break;
                        case AuthenticationState.PasswordHasChanged:

                            // Another client has changed our password. Which means that our credentials
                            // are now unusable, and we're logged out. Making matters worse, the logout notification
                            // is spurious in its "cause by server" situation, but tells us nothing about it being
                            // our password change.
                            foreach (var action in this.serverSideLogoutActions.ToReadOnlyCollection())
                            {
                                action();
                            }

                            break;
                        default:
                            // Failed login attempt (see NativeLogoutReason for various errors).
                            StopLoginTimeoutTimer();
                            this.loginFailedAction(logoutReason);
                            break;
                    }
                    break;                

                case AccountStatus.LoggedOutAndPasswordSaved:
                    break;
                case AccountStatus.LoggingIn:
                    break;
                case AccountStatus.Initializing:
                    break;
                case AccountStatus.ConnectingToP2P:
                    break;
                case AccountStatus.ConnectingToServer:
                    break;
                // Observers run before the caller's completion action. The observer set is then
                // cleared, so an ObserveLoginCompletion registration fires for one login only.
                // Disposing it afterwards removes from the already cleared set.
                case AccountStatus.LoggedIn:
                    StopLoginTimeoutTimer();
                    foreach (var action in observedLoginCompletionActions.ToReadOnlyCollection())
                    {
                        action();
                    }

                    loginCompletedAction();
                    loginCompletedAction = () => { }; // non-strictly necessary as above
                    observedLoginCompletionActions.Clear();

                    // Reset per-login state
                    this.loginTimedOut = false;
                    this.isCancellingLogin = false;
                    break;
            }
        }
    }
}
