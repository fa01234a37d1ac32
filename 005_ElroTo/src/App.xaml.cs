using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Audio;
using Cyvotra.Common;
using Cyvotra.Controls;
using Cyvotra.Resources;
using Cyvotra.ViewModels;
using Cyvotra.View;
using Cyvotra.Services;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Cyvotra
{
    public partial class App : Application
    {
        /// <summary>
        /// Guards InitializePhoneApplication so the frame, timer and handlers are set up only once.
        /// </summary>
        private bool phoneApplicationInitialized;
        /// <summary>
        /// Runs only while the screen is locked; each tick checks for a network and, once none is
        /// found, switches to battery save mode and stops.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns whether the application is resumed from tombsone mode.
        /// </summary>
        public static bool WasTombstoned
        {
            get;
            set;
        }

        public static bool WasResumed
        {
            get;
            set;
        }

        /// <summary>
        /// Provides easy access to the <see cref="ViewModelLocator"/> class.
        /// </summary>
        public static ViewModelLocator ViewModelLocator
        {
            get
            {
                return CommonAppOperations.ViewModelLocator;
            }
        }

        // Need this so that during ingestion into the Marketplace, the dumb automated processes realize that we need the microphone.
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1823:AvoidUnusedPrivateFields",
            Justification = "We need this so that during ingestion into the Marketplace, the dumb automated processes realize that we need the microphone.")]
        private Microsoft.Xna.Framework.Audio.Microphone microphoneCallForIngest = Microsoft.Xna.Framework.Audio.Microphone.Default;

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Runs before InitializeComponent, so the resources declared in App.xaml are not
            // loaded yet at this point.
            CommonAppOperations.Initialize(this);

            // Global handler for uncaught exceptions.
            // Note that exceptions thrown by ApplicationBarItem.Click will not get caught here.
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            this.InitializeComponent();

            // Phone-specific initialization
            this.InitializePhoneApplication();

            // Make the Viewmodellocator accessible.
            CommonAppOperations.ViewModelLocator = (ViewModelLocator)this.Resources["ViewModelLocator"];
            // Must stay after InitializePhoneApplication, because RootFrame is null until that
            // method creates it.
            NotificationBadge.Instance.Initialize(this.RootFrame);
        }

        #region Application event handlers

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // With idle detection disabled the app keeps running under the lock screen, which the
            // Obscured/Unobscured handlers and the timer depend on.
            PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            CommonAppOperations.Activated(e);
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            CommonAppOperations.Deactivated();
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            CommonAppOperations.Closing();
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Breaks only when a debugger is attached; e.Handled is not set, so the failure is not
            // marked as handled here.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            var sb = new StringBuilder();
            sb.AppendLine("------------ Exception --------------");
            sb.AppendLine(e.ExceptionObject.Message);
            sb.AppendLine(e.ExceptionObject.StackTrace);
            sb.AppendLine("------------ Exception --------------");

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }

            // We have to mark the known Silverlight exceptions as handled to prevent the Windows Phone application
            // from being closed. See http://stackoverflow.com/questions/2241435/windows-phone-7-crash-on-navigation
            if (String.Equals(e.ExceptionObject.Message, "KeyNotFoundException") || String.Equals(e.ExceptionObject.Message, "Unspecified error "))
            {
                // Only these two exact, case-sensitive messages are swallowed, including the
                // trailing space in "Unspecified error "; any other exception stays unhandled.
                e.Handled = true;
            }
        }

        #endregion

        private bool PreviousPageWasConversationPage
        {
            get;
            set;
        }

        private void RootFrameOnNavigating(object sender, NavigatingCancelEventArgs args)
        {
            // During Navigating, Content is still the page being left, not the target.
            var sourcePhoneApplicationPage = (RootFrame.Content as PhoneApplicationPage);
            if (sourcePhoneApplicationPage != null
                && sourcePhoneApplicationPage.ApplicationBar != null
                && sourcePhoneApplicationPage.ApplicationBar.IsVisible
                && !(sourcePhoneApplicationPage is Cyvotra.View.ConversationPage)
                && args.Uri != null
                && args.Uri.ToString().Contains(LocationStrings.VIEW_CONVERSATION))
            {
                // Hides the source page's bar before the conversation page appears; the flag lets
                // RootFrameOnNavigated show it again on the way back.
                sourcePhoneApplicationPage.ApplicationBar.IsVisible = false;
                PreviousPageWasConversationPage = true;
            }
        }

        /// <summary>
        /// Does a few things when the NavigatedHandler is triggered:
        /// 1. It hooks up the EndTransition event handler when navigating back from the ConversationPage.
        /// 2. It makes sure that the NativeApplicationBar is shown again.
        /// </summary>
        /// <param name="sender">Provides information for the object which fired the event. In this case it is the rootframe.</param>
        /// <param name="e">Provides event information.</param>
        private void RootFrameOnNavigated(object sender, NavigationEventArgs e)
        {
            var page = RootFrame.Content as PhoneApplicationPage;
            if (page != null
                && page.ApplicationBar != null
                && e.NavigationMode == NavigationMode.Back
                && PreviousPageWasConversationPage
                && !(page is ConversationPage))
            {
                // Cleared first so only the first back navigation after a conversation restores
                // the bar.
                PreviousPageWasConversationPage = false;
                var mNavIn = TransitionService.GetNavigationInTransition(page);
                if (mNavIn != null)
                {
                    // Shows the bar once the in-transition has ended; a page without an
                    // in-transition shows it straight away.
                    mNavIn.EndTransition += (o, args) =>
                    {
                        page.ApplicationBar.IsVisible = true;
                    };
                }
                else
                {
                    page.ApplicationBar.IsVisible = true;
                }
            }
        }

        #region Phone application initialization

        private void RootFrame_Unobscured(object sender, EventArgs e)
        {
            // Stopped first so no battery-save check can fire after the device is unlocked.
            timer.Stop();
            if (App.ViewModelLocator != null)
            {
                App.ViewModelLocator.RootFrameUnobscured();
                CommonAppOperations.DisableBatterySaveMode();
            }
            else
            {
                // With no ViewModelLocator the app restarts instead of resuming the unobscured
                // state.
                CommonAppOperations.Restart();
            }
        }

        private void RootFrame_Obscured(object sender, ObscuredEventArgs e)
        {
            // Only lock-screen obscuring counts; obscuring with IsLocked false neither notifies
            // the locator nor starts the timer.
            if (e.IsLocked)
            {
                App.ViewModelLocator.RootFrameObscured();
                timer.Start();
            }
        }

        void OnTimerOnTick(object sender, EventArgs e)
        {
            // Battery save is entered only after the network is gone; while connected the timer
            // keeps ticking every five minutes.
            var connected = DeviceNetworkInformation.IsNetworkAvailable;
            if (!connected)
            {
                timer.Stop();
                CommonAppOperations.EnableBatterySaveMode();
            }
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (this.RootVisual != this.RootFrame)
            {
                // The frame becomes the root visual only after the first navigation completes, so
                // nothing renders before the first page is ready.
                this.RootVisual = this.RootFrame;
            }

            // Remove this handler since it is no longer needed
            this.RootFrame.Navigated -= this.CompleteInitializePhoneApplication;
        }

        #endregion

        /// <summary>
        /// Initializes the phone application.
        /// </summary>
        private void InitializePhoneApplication()
        {
            if (this.phoneApplicationInitialized)
            {
                return;
            }

            // Five minutes between network checks while locked.
            timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMinutes(5)
            };
            timer.Tick += OnTimerOnTick;

            RootFrame = new TransitionFrame();       
            
            // Visible means the light theme is active; that gives a transparent frame background,
            // and any other theme gives white.
            if((Visibility)Resources["PhoneLightThemeVisibility"] == Visibility.Visible)
            {
                RootFrame.Background = new SolidColorBrush(Colors.Transparent);
            }
            else
            {
                RootFrame.Background = new SolidColorBrush(Colors.White);
            }

            // Handle navigation failures
            this.RootFrame.Navigated += this.CompleteInitializePhoneApplication;
            // Added after CompleteInitializePhoneApplication, so on the first navigation the root
            // visual is set before this handler runs.
            RootFrame.Navigated += RootFrameOnNavigated;
            RootFrame.Navigating += RootFrameOnNavigating;
            this.RootFrame.NavigationFailed += this.RootFrame_NavigationFailed;
            RootFrame.Obscured += RootFrame_Obscured;
            RootFrame.Unobscured += RootFrame_Unobscured;

            // Initialize the app's language as defined by the current UI culture.
            RootFrame.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.Name);

            // Ensure we don't initialize again
            this.phoneApplicationInitialized = true;
        }
    }
}
