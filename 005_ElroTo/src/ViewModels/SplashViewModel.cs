/*
 * Decides at start-up whether the app can sign in again with the previously used name. The
 * LoginWithDefaultAccount command tries a default login when a long enough saved name exists. It
 * reports the outcome once to the observer registered beforehand: true after a successful login,
 * and false on failure or when no usable name is saved. If no observer is registered when the
 * result arrives, the result is dropped.
 */
namespace Cyvotra.ViewModels
{
    using System;
    using System.Windows.Input;
    using Cyvotra.Common;
    using Cyvotra.Services;
    using Cyvotra.Services.Interfaces;

    public class SplashViewModel
    {
        private readonly ILoginService loginService;
        private readonly ICommand onDefaultLoginCommand;
        private Action<bool> loginObserverAction;

        public SplashViewModel(ILoginService loginService)
        {
            this.loginService = loginService;
            onDefaultLoginCommand = new RelayCommand(OnDefaultLoginAction);
        }

        public ICommand LoginWithDefaultAccount
        {
            get { return onDefaultLoginCommand; }
        }

        public void RegisterLoginObserver(Action<bool> loginAction)
        {
            VerifyArgument.IsNotNull(loginAction, "loginAction");
            loginObserverAction = loginAction;
        }

        private bool CanAutoLogin
        {
            get
            {
                // Example: with a minimum of 3, a saved name of two characters skips the login and
                // reports false at once.
                return !string.IsNullOrEmpty(Settings.AppSettings.PreviousCyvotraNameSetting) &&
                       Settings.AppSettings.PreviousCyvotraNameSetting.Length >= Constants.MinUsernameCharCount;
            }
        }

        private void OnDefaultLoginAction()
        {
            if (CanAutoLogin)
            {
                // The first callback does nothing and the second reports success. The second plays
                // the login sound only when the app was not restored from tombstoning. The third
                // reports failure and ignores its argument.
                loginService.DefaultLogin(Settings.AppSettings.PreviousCyvotraNameSetting, () => { }, () =>
                                                                                                        {
                                                                                                            if (!App.WasTombstoned)
                                                                                                            {
                                                                                                                EffectHelper.PlayLoginSound();
                                                                                                            }
                                                                                                            NotifyAndClearLoginObserver(true);
                                                                                                        }, __ => NotifyAndClearLoginObserver(false));
            }
            else
            {
                NotifyAndClearLoginObserver(false);
            }
        }

        private void NotifyAndClearLoginObserver(bool loginSucceeded)
        {
            if (loginObserverAction != null)
            {
                // The observer is cleared before it is invoked, so each registration hears at most
                // one result, even if a second result arrives or the observer registers itself
                // again.
                var registeredLoginObserverAction = loginObserverAction;

                loginObserverAction = null;

                registeredLoginObserverAction(loginSucceeded);
            }
        }
    }
}
