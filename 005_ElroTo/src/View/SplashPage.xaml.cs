/*
 * Shows an animated logo while a default-account login may run in the background, then sends the
 * user to the home screen, the login screen or a terms-and-conditions panel. OnNavigatedTo binds
 * the shared SplashViewModel, registers for the login result and starts the login at most once per
 * page instance. The Loaded handler starts a DispatcherTimer that steps through the logo frames.
 * When the last frame is shown, the stored login result and the accepted-terms setting decide
 * where to go, waiting for the login result when it is still expected. The same stored result also
 * decides navigation when the root frame becomes unobscured.
 */
namespace Cyvotra.View
{
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.Settings;
    using Cyvotra.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Navigation;
    using System.Windows.Threading;

    using Microsoft.Phone.Controls;
    using Cyvotra.View.Controls;


    public partial class SplashPage
    {
        /// <summary>
        /// Destinations NavigateAway can choose; LoginPage is reached only after the logo slide
        /// animation.
        /// </summary>
        private enum NavigateTarget
        {
            LoginPage,
            HomePage
        }

        /// <summary>
        /// Delay between animation frames is 37 milliseconds (27 frames per second).
        /// </summary>
        private const int AnimationDelayMilliseconds = 37;
        /// <summary>
        /// Delay between loading the page and kicking off the login process.
        /// </summary>
        private const int InitialDelayMilliseconds = 0;
        /// <summary>
        /// Delay between checking if login has completed.
        /// </summary>
        private const int WaitForLoginCompletionDelayMilliseconds = 100;
        /// <summary>
        /// Last frame number; starting at 2, the animation shows frames 02 to 27, which is 26 ticks
        /// or about 962 ms at 37 ms each.
        /// </summary>
        private const int FinalFrameIndex = 27;

        /// <summary>
        /// Frame shown by the next tick; AnimateLogo formats it with two digits, so 2 loads
        /// 02_logo.png.
        /// </summary>
        private int currentFrameIndex = 2;
        /// <summary>
        /// True from a non-back navigation until Loaded fires; while it is true, the back key is
        /// swallowed.
        /// </summary>
        private bool isLoadingPage;
        /// <summary>
        /// Login result from the view model: null while unknown, then true or false; read at the
        /// final animation frame and by the unobscured handler.
        /// </summary>
        private bool? successfullyLoggedIn = null;
        /// <summary>
        /// Keeps the default-account login to one start per page instance, even if OnNavigatedTo
        /// runs again.
        /// </summary>
        private bool hasLoginBeenKickedOff = false;

        //Code to execute when the loading screen is entered...
        public SplashPage()
        {
            InitializeComponent();

            Loaded += SplashPage_Loaded;
        }

        internal TermsAndConditionsControl TermsAndConditionsControl { get; private set; }

        /// <summary>
        /// Time consuming operations should not be done in a constructor, OnNavigatedTo should be used in this case.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Back navigations leave the flag false, so the back key is blocked only on other
            // kinds of entry, until Loaded fires.
            this.isLoadingPage = (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back);

            base.OnNavigatedTo(e);
            // The Equal sign prevents calling of the setter if it is not necessary.
            // The Equal is needed since sometimes when we return from Logging
            // out the page gets pushed from the backstack (not sure how, but it happened for example,
            // while calling).
            if (this.DataContext == null || !this.DataContext.Equals(App.ViewModelLocator.SplashViewModel))
            {
                this.DataContext = App.ViewModelLocator.SplashViewModel;
            }

            // Subscribed on every arrival; removed in OnNavigatedFrom or by the handler itself
            // after its first call.
            App.ViewModelLocator.OnRootFrameUnobscured += this.ViewModelLocator_OnRootFrameUnobscured;

            // Registered before the login command runs, so ViewModel_LoginCompleted can record its
            // result.
            this.SplashViewModel.RegisterLoginObserver(this.ViewModel_LoginCompleted);
            if (!this.hasLoginBeenKickedOff && AppSettings.IsAutomaticSignInEnabledSetting)
            {
                this.hasLoginBeenKickedOff = true;
                this.SplashViewModel.LoginWithDefaultAccount.Execute(null);
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            App.ViewModelLocator.OnRootFrameUnobscured -= this.ViewModelLocator_OnRootFrameUnobscured;
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Valid only after OnNavigatedTo has set DataContext; the cast throws if DataContext holds
        /// another type.
        /// </summary>
        private SplashViewModel SplashViewModel
        {
            get { return (SplashViewModel)this.DataContext; }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private void ViewModelLocator_OnRootFrameUnobscured(object sender, EventArgs e)
        {
            // Unsubscribes first, so the handler runs once per subscription.
            App.ViewModelLocator.OnRootFrameUnobscured -= this.ViewModelLocator_OnRootFrameUnobscured;

            if (AppSettings.TermsAndConditionsAccepted)
            {
                // An unknown result (null) counts as a failed login and leads to the login page;
                // nothing happens while the terms are not accepted.
                if (this.successfullyLoggedIn.HasValue && this.successfullyLoggedIn.Value)
                {
                    NavigationHelper.Navigate(LocationStrings.VIEW_HOME_SCREEN);
                }
                else
                {
                    NavigationHelper.Navigate(LocationStrings.VIEW_LOGIN);
                }
            }
        }

        private void ViewModel_LoginCompleted(bool success)
        {
            this.successfullyLoggedIn = success;
        }

        private void SplashPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The page is loaded so if we get the 'Loaded' event
            // we don't consider it to be loading the page anymore.
            isLoadingPage = false;

            // With InitialDelayMilliseconds at 0, the animation starts on the next delayed
            // dispatch. The timer is null once the animation has finished or after a rejection, so
            // a later Loaded does not restart it.
            DispatcherHelper.RunDelayedOnUIThread(() =>
            {
                if (timer != null)
                {
                    timer.Interval = TimeSpan.FromMilliseconds(AnimationDelayMilliseconds);
                    timer.Tick += AnimateLogo;
                    timer.Start();
                }
            }, TimeSpan.FromMilliseconds(InitialDelayMilliseconds));
        }

        private void ShowTermsAndConditions()
        {
            // The Accept and Reject buttons are wired only after the swivel-in completes, so
            // clicks during the animation do nothing.
            SwivelTransition st = new SwivelTransition { Mode = SwivelTransitionMode.ForwardIn };
            TermsAndConditionsControl = new Controls.TermsAndConditionsControl();
            LayoutRoot.Children.Add(TermsAndConditionsControl);
            var transition = st.GetTransition(TermsAndConditionsControl);
            transition.Completed += (a, b) =>
            {
                transition.Stop();
                TermsAndConditionsControl.Accept_button.Click += this.Accept_button_Click;
                TermsAndConditionsControl.Reject_button.Click += this.Reject_button_Click;
            };
            transition.Begin();
        }

        /// <summary>
        /// Single animation timer, created with the page. It is set to null after the final frame
        /// and replaced by a 1 ms timer for GoBack after a rejection.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        private void AnimateLogo(object sender, EventArgs e)
        {
            this.imageSplashScreen.Source =
                new BitmapImage(
                    new Uri(
                        string.Format("/Images/SplashScreenAnimation/{0}_logo.png",
                                      this.currentFrameIndex.ToString("00")), UriKind.Relative));

            // At the final frame, the timer is stopped, unhooked and dropped before a destination
            // is chosen.
            if (this.currentFrameIndex == FinalFrameIndex)
            {
                this.timer.Stop();
                timer.Tick -= AnimateLogo;
                timer = null;

                // If user is already accepted terms and conditions, navigate to mainpage
                if (AppSettings.TermsAndConditionsAccepted)
                {
                    // If login has completed try NavigateAway immediately...
                    if (this.successfullyLoggedIn.HasValue)
                    {
                        NavigateAway(this.successfullyLoggedIn.Value ? NavigateTarget.HomePage : NavigateTarget.LoginPage);
                    }
                    else if (AppSettings.IsAutomaticSignInEnabledSetting)
                    {
                        // Auto sign-in means a result is still expected, so navigation is handed
                        // to DispatcherHelper with a 100 ms delay and the condition that a result
                        // exists.
                        DispatcherHelper.RunDelayedOnUiThreadWhen(() =>
                        {
                            this.NavigateAway(this.successfullyLoggedIn.Value
                                                ? NavigateTarget.HomePage
                                                : NavigateTarget.LoginPage);
                        }, () => this.successfullyLoggedIn.HasValue,
                                                                 TimeSpan.FromMilliseconds(WaitForLoginCompletionDelayMilliseconds));
                    }
                    else
                    {
                        // Without auto sign-in, no login result is awaited, and the login page is
                        // the target.
                        this.NavigateAway(NavigateTarget.LoginPage);
                    }
                }
                else
                {
                    // Terms are not accepted yet: the panel is shown over the last logo frame,
                    // which stays visible until Accept collapses it.
                    ShowTermsAndConditions();
                }
            }
            else
            {
                this.currentFrameIndex++;
            }
        }

        private void NavigateAway(NavigateTarget target)
        {
            if (target == NavigateTarget.HomePage)
            {
                NavigationHelper.Navigate(LocationStrings.VIEW_HOME_SCREEN);
            }
            else
            {
                //Force the use of the SlideDown transition...
                TransitionService.SetNavigationOutTransition(this, null);
                // Navigation to the login page waits until LogoSlideAnimation completes.
                LogoSlideAnimation.Completed += (a, b) => NavigationHelper.Navigate(LocationStrings.VIEW_LOGIN);
                LogoSlideAnimation.Begin();
            }
        }

        private void Reject_button_Click(object sender, RoutedEventArgs e)
        {
            SwivelTransition st = new SwivelTransition();
            st.Mode = SwivelTransitionMode.ForwardOut;
            var transition = st.GetTransition(TermsAndConditionsControl);
            // After the panel swivels out, a 1 ms timer defers GoBack to a later dispatcher tick;
            // it reuses the timer field, which GoBack then clears.
            transition.Completed += (a, b) => {
                timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(1)
                };
                timer.Tick += GoBack;
                timer.Start();
            };
            transition.Begin();
        }

        private void GoBack(object sender, EventArgs e)
        {
            timer.Stop();
            timer.Tick -= GoBack;
            timer = null;

            // Leaves the splash page by going back through the navigation stack.
            this.NavigationService.GoBack();
        }

        private void Accept_button_Click(object sender, RoutedEventArgs e)
        {
            TransitionService.SetNavigationOutTransition(this, null);
            this.imageSplashScreen.Visibility = Visibility.Collapsed;
            SwivelTransition st = new SwivelTransition { Mode = SwivelTransitionMode.BackwardOut };
            var transition = st.GetTransition(TermsAndConditionsControl);
            transition.Completed += (a, b) =>
            {
                // Acceptance is stored only after the panel has finished swivelling out; the login
                // page follows whatever the login result is.
                AppSettings.TermsAndConditionsAccepted = true;
                NavigationHelper.Navigate(LocationStrings.VIEW_LOGIN);
            };
            transition.Begin();
        }
    }
}
