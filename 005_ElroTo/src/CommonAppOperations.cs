/*
 * Static helpers tie the phone app's lifecycle events to its view models. Activated either reruns
 * the default-account login after tombstoning or resumes the view models, while Deactivated ends
 * any active call and then suspends them. Ending a call blocks the calling thread until
 * ActiveCallEndedObserver sets IsReadyForDeactivation or the timeout passes. ViewModelLocator and
 * EndActiveCallAction are assigned from outside, and Restart, Closing and the battery methods read
 * ViewModelLocator.
 */
using Cyvotra.Settings;
using Cyvotra.ViewModels;

namespace Cyvotra
{
    using System;
    using System.Net.NetworkInformation;
    using Microsoft.Phone.Shell;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Microsoft.Phone.Controls;
    using System.Threading;

    public static class CommonAppOperations
    {
        /// <summary>
        /// Poll interval in milliseconds for the blocking waits in GracefullyEndActiveCall and
        /// Restart.
        /// </summary>
        const int SleepDuration = 500;
        /// <summary>
        /// Upper bound in milliseconds on the end-call wait; with 500 ms steps that is at most ten
        /// sleeps.
        /// </summary>
        const int SleepTimeout = 5000;

        #region Properties
        public static ViewModelLocator ViewModelLocator { get; set; }

        /// <summary>
        /// Callback that asks the active call to end; when null there is no call to end and
        /// deactivation skips the wait.
        /// </summary>
        public static Action EndActiveCallAction { get; set; }
        public static bool IsReadyForDeactivation { get; set; }

        public static bool IsExternalNavigationAllowed { get; set; }
        #endregion
        #region Lifecycle

        public static void Activated(ActivatedEventArgs e)
        {
            // A preserved instance keeps its memory, so only a lost instance counts as tombstoned
            // and needs a fresh login.
            App.WasTombstoned = !e.IsApplicationInstancePreserved;
            App.WasResumed = true;
            IsExternalNavigationAllowed = true;

            if (App.WasTombstoned)
            {
                // A user who logged out stays logged out, so no automatic login is tried.
                if (!AppSettings.UserHasLoggedOutSetting)
                {
                    Restart();
                }
            }
            else
            {
                App.ViewModelLocator.Resume();
            }

            // Cleared so the next deactivation waits again for the call-ended signal.
            IsReadyForDeactivation = false;
        }

        public static void Deactivated()
        {
            IsExternalNavigationAllowed = false;
            // Runs first and blocks until the call reports it ended or the timeout passes; only
            // then are the view models suspended.
            GracefullyEndActiveCall();
            App.ViewModelLocator.Suspend();
        }

        public static void GracefullyEndActiveCall()
        {
            if (EndActiveCallAction != null)
            {
                EndActiveCallAction();
                // i tracks elapsed sleep time: i = 0, 500, ..., 4500 gives ten 500 ms sleeps,
                // about five seconds, unless the flag turns true first.
                for (int i = 0; (!IsReadyForDeactivation && i < SleepTimeout); i += SleepDuration)
                {
                    Thread.Sleep(SleepDuration);
                }
            }
        }

        public static void Closing()
        {
            // The service is disposed while the locator is still referenced, before that reference
            // is dropped.
            ViewModelLocator.DisposeSkylibService();
            ViewModelLocator = null;
        }

        public static void Restart()
        {
            // Null means no login result yet; the observer fills it with true or false.
            bool? loggedin = null;

            ViewModelLocator.SplashViewModel.RegisterLoginObserver((bool success) =>
            {
                loggedin = success;
            });

            ViewModelLocator.SplashViewModel.LoginWithDefaultAccount.Execute(null);

            // Blocks the calling thread, polling every 500 ms, until the login observer has
            // reported a result.
            while (loggedin == null)
            {
                Thread.Sleep(SleepDuration);
            }

            if (!((bool)loggedin))
            {
                // A failed default login falls back to the login page; on success nothing is
                // navigated here.
                NavigationHelper.Navigate(LocationStrings.VIEW_LOGIN);
            }
        }

        public static void Initialize(Application app)
        {
            IsExternalNavigationAllowed = true;

            ExceptionLogger.Instance.Initialize(app);
        }
        #endregion

        #region Methods and Observers
        public static void ActiveCallEndedObserver()
        {
            // Lets the wait loop in GracefullyEndActiveCall stop early.
            IsReadyForDeactivation = true;
        }

        public static void EnableBatterySaveMode()
        {
            // Battery saving works by showing presence as offline; DisableBatterySaveMode sets it
            // back online.
            ViewModelLocator.HomePageViewModel.SetPresenceOffline();
        }

        public static void DisableBatterySaveMode()
        {
            ViewModelLocator.HomePageViewModel.SetPresenceOnline();
        }
        #endregion

    }
}
