/*
 * Shows the home screen as a pivot with a contacts list and a message list, and keeps the
 * application bar, overlays and navigation in step with whichever pivot is selected. Each visit
 * runs through OnNavigatedTo: it restores any stored transitions, binds view models, and creates
 * the two list views in a staggered order. The pivot saved as the sticky view is built first and
 * the other follows a short delay later. It also subscribes to contact, blocked-user, in-call and
 * server-logout notifications, which OnNavigatedFrom releases again. The back key first closes
 * whatever overlay is open (filter selector or add grid) before leaving the page. The dial pad,
 * add-contact, start-conversation and "me" actions store the page transitions before navigating,
 * so they can be put back on return.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Cyvotra.Common;
using Cyvotra.Controls;
using Cyvotra.Resources;
using Cyvotra.Settings;
using Cyvotra.ViewModels;

namespace Cyvotra.View
{
    /// <summary>
    /// Interface to the home page.
    /// </summary>
    public partial class HomePage : PhoneApplicationPage
    {
        #region Fields

        /// <summary>
        /// Gap between the staggered initialization steps. With 200 ms, the sticky pivot's data
        /// context is set at once and the other pivot's data context is set 200 ms later.
        /// </summary>
        private const double InitializationDelayMilliseconds = 200; // milliseconds

        /// <summary>
        /// True from a non-back navigation until the page's Loaded event fires. While it is set,
        /// OnBackKeyPress cancels the back key.
        /// </summary>
        private bool isLoadingPage = false;
        /// <summary>
        /// Set by PhoneApplicationPage_Loaded. Until then, HomePivot_SelectionChanged ignores
        /// selection changes, so the selection ShowPivotFromSettings makes during navigation is
        /// neither persisted nor used to rebuild the bar.
        /// </summary>
        private bool isLoaded = false;

        // ApplicationBarMenuItems
        private ApplicationBarMenuItem markAllRead;
        /// <summary>
        /// Enabled only while the blocked-users list has entries. It also serves as the marker that
        /// the contacts layout of the application bar is already in place.
        /// </summary>
        private ApplicationBarMenuItem viewBlocked;

        // ApplicationBarIconButtons
        private ApplicationBarIconButton addContact;

        // Snap-In state
        private bool isTypeOfAddGridVisible;

        // The user has been logged out by the server platform.
        private bool isServerSideLoggedOut;
        /// <summary>
        /// Registration returned by the login service. It is disposed in OnNavigatedFrom, so the
        /// logout callback is only attached while the page is shown.
        /// </summary>
        private IDisposable serverSideLogoutActionDisposible;

        /// <summary>
        /// Transitions saved by RemoveAndStoreTransition and cleared from the page. OnNavigatedTo
        /// reinstates them on the next visit, but only when both are non-null.
        /// </summary>
        private NavigationInTransition transitionIn;
        private NavigationOutTransition transitionOut;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the dial pad button.
        /// </summary>
        internal ElroTolicationBarIconButton DialpadButton { get; private set; }

        /// <summary>
        /// Gets the add message button.
        /// </summary>
        internal ElroTolicationBarIconButton AddMessageButton { get; private set; }

        /// <summary>
        /// Gets the settings menu item.
        /// </summary>
        internal ElroTolicationBarMenuItem SettingsMenuItem { get; private set; }

        /// <summary>
        /// Gets the sign out menu item.
        /// </summary>
        internal ElroTolicationBarMenuItem SignOutMenuItem { get; private set; }

        /// <summary>
        /// Gets the ContactsView element.
        /// </summary>
        internal ContactsListView ContactsView { get; private set; }

        /// <summary>
        /// Gets the MessagesView element.
        /// </summary>
        internal MessagesListView MessagesView { get; private set; }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        private HomePageViewModel ViewModel
        {
            get
            {
                // A direct cast: it yields null while DataContext is null and throws if
                // DataContext holds another type. Initialize sets it to the locator's
                // HomePageViewModel before most callers run.
                return (HomePageViewModel)this.DataContext;
            }
        }

        private static bool IsContactsStickyView
        {
            get
            {
                // Read from AppSettings. ShowPivotFromSettings instead reads the view model's
                // StickyViewSetting to choose the selected pivot.
                return AppSettings.HomeStickyViewSetting == HomeView.Contacts;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HomePage"/> class.
        /// </summary>
        public HomePage()
        {
            this.InitializeComponent();

            // Configure flags for transitions
            this.isTypeOfAddGridVisible = false;

            // Ends the loading phase that blocks the back key once the page has finished loading.
            this.Loaded += (sender, e) =>
                {
                    this.isLoadingPage = false;
                };

            this.HomePivot.SelectionChanged += this.HomePivot_SelectionChanged;

            // The application bar items are created once per page instance here.
            // TurnOnContactsApplicationBar and TurnOnMessagesApplicationBar later only rearrange
            // these same objects.
            this.CreateApplicationBar();
        }

        /// <summary>
        /// Switches the pivot to message list (e.g. In case user is currently conversating and messages list needs to be updated).
        /// </summary>
        public void SwitchToMessagesPivot()
        {
            // Changing the selection raises HomePivot_SelectionChanged, which swaps the
            // application bar and stores the sticky view once the page is loaded.
            if (this.HomePivot.SelectedItem != this.MessageListPivot)
            {
                this.HomePivot.SelectedItem = this.MessageListPivot;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called when the user is navigated to this page.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Only a back navigation skips the loading phase. A new or refreshed visit blocks the
            // back key until Loaded fires.
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;

            base.OnNavigatedTo(e);

            // Change transition used (if entering from Conversation via Swipe)
            if (this.transitionIn != null && this.transitionOut != null)
            {
                // Puts back the transitions that RemoveAndStoreTransition took off before leaving.
                // The fields are then cleared so the next visit does not reapply them.
                TransitionService.SetNavigationInTransition(this, this.transitionIn);
                TransitionService.SetNavigationOutTransition(this, this.transitionOut);

                this.transitionIn = null;
                this.transitionOut = null;
            }
            
            // Must run before the in-call check below, because ViewModel is only guaranteed to be
            // the HomePageViewModel after Initialize sets the DataContext.
            this.Initialize();

            // Pivot page settings
            this.ShowPivotFromSettings();
            // Runs after ShowPivotFromSettings, because that call may rebuild the bar, and the
            // dial pad must be disabled while a call is in progress.
            this.SetDialpadButtonClickability();

            if (this.ViewModel.IsInCall)
            {
                // These bindings have no explicit source, so they resolve against the inherited
                // DataContext, the HomePageViewModel, and keep the toast's caller name and
                // duration live.
                Binding nameBinding = new Binding("ConversationDisplayName");
                this.callerId.SetBinding(TextBlock.TextProperty, nameBinding);

                Binding durationBinding = new Binding("CallDuration");
                this.callDuration.SetBinding(TextBlock.TextProperty, durationBinding);

                this.inCallToast.Visibility = Visibility.Visible;
            }
            else
            {
                this.inCallToast.Visibility = Visibility.Collapsed;
            }

            // Listen for changes to blocked contacts.
            App.ViewModelLocator.ContactsViewModel.PropertyChanged += this.ContactsViewModel_PropertyChanged;
            // Keeps the "view blocked" menu item's enabled state in step with the blocked list
            // while the page is shown. OnNavigatedFrom removes both handlers.
            App.ViewModelLocator.BlockedUsersViewModel.BlockedContacts.CollectionChanged += this.BlockedContacts_CollectionChanged;

            // The handler only records the logout. OnNavigatedFrom reads the flag when the page is
            // left.
            this.serverSideLogoutActionDisposible = App.ViewModelLocator.LoginService.SetServerSideLogoutHandlerAction(this.ServerSideLogoutHandler);
            
            // Refreshed on every visit, because the blocked list may have changed while another
            // page was shown.
            this.viewBlocked.IsEnabled = HasBlockedUsers();

            NavigationHelper.ClearBackStack();
        }

        /// <summary>
        /// Event that a user has navigated away from this page.
        /// </summary>
        /// <param name="e">Event Arguments.</param>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Close the group if it's open
            if (this.ContactsView != null)
            {
                // ContactsView stays null until the delayed view creation has run, so the guard
                // covers leaving the page very early.
                this.ContactsView.CloseGroupView();
                App.ViewModelLocator.ContactsViewModel.IsFilterSelectorVisible = false;
            }

            if (this.ViewModel != null)
            {
                // Pairs with the subscription in Initialize, so repeated visits do not stack
                // IsInCallChanged handlers.
                this.ViewModel.IsInCallChanged -= this.HomePageViewModelOnIsInCallChanged;
            }

            if (!this.isServerSideLoggedOut)
            {
                // The contacts and blocked-list handlers are removed only when no server-side
                // logout was signalled during this visit.
                App.ViewModelLocator.ContactsViewModel.PropertyChanged -= this.ContactsViewModel_PropertyChanged;
                App.ViewModelLocator.BlockedUsersViewModel.BlockedContacts.CollectionChanged -= this.BlockedContacts_CollectionChanged;
            }

            // Detaches the server-logout callback registered in OnNavigatedTo. The flag is then
            // reset for the next visit.
            this.serverSideLogoutActionDisposible.Dispose();

            this.isServerSideLoggedOut = false;

            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Override the back button for overlay and loading decisions.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The checks below run in priority order, and each cancels the navigation and returns.
            // Only when no loading phase, filter selector or add grid is active does the page
            // handle Back normally.
            VerifyArgument.IsNotNull(e);

            // If the pivot is loading via a different route, cancel.
            if (this.isLoadingPage)
            {
                e.Cancel = true;
                return;
            }

            // Close the filter selector if it's open
            if (App.ViewModelLocator.ContactsViewModel.IsFilterSelectorVisible)
            {
                e.Cancel = true;
                App.ViewModelLocator.ContactsViewModel.IsFilterSelectorVisible = false;
                return;
            }

            // Hiding the add grid clears this flag only when the hide animation completes.
            if (this.isTypeOfAddGridVisible)
            {
                e.Cancel = true;
                this.ShowHideAddGrid(false);
                return;
            }

            base.OnBackKeyPress(e);
        }

        private static bool HasBlockedUsers()
        {
            // Null-guards the locator and the blocked-users view model, so this can be called from
            // CreateApplicationBar during construction. The result is true only with at least one
            // blocked contact.
            return App.ViewModelLocator != null
                && App.ViewModelLocator.BlockedUsersViewModel != null
                && App.ViewModelLocator.BlockedUsersViewModel.BlockedContacts.Count > 0;
        }

        /// <summary>
        /// Registered through the login service for the duration of a visit. It only sets the flag
        /// that OnNavigatedFrom checks.
        /// </summary>
        private void ServerSideLogoutHandler()
        {
            this.isServerSideLoggedOut = true;
        }

        private void BlockedContacts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Recomputed from the live collection on every add, remove or reset, rather than
            // tracking the individual change.
            this.viewBlocked.IsEnabled = HasBlockedUsers();
        }

        private void ShowHideAddGrid(bool show)
        {
            // One swivel definition drives both buttons: forward-in when showing, backward-out
            // when hiding.
            SwivelTransition transition = new SwivelTransition()
            {
                Mode = show ? SwivelTransitionMode.ForwardIn : SwivelTransitionMode.BackwardOut
            };

            var transitionAddDirectory = transition.GetTransition(this.AddDirectory);
            var transitionAddNumber = transition.GetTransition(this.AddNumber);

            if (show)
            {
                // Use in New Skypeout and Search
                this.isTypeOfAddGridVisible = true;
                // The bar is hidden and the grid made visible before the animation starts, so the
                // swivel-in plays on visible elements.
                this.ApplicationBar.IsVisible = false;
                this.TypeOfAddGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // When hiding, the grid collapses and the bar returns only after the AddNumber
                // animation finishes. Collapsing at once would cut the swivel-out short.
                transitionAddNumber.Completed += (o, args) =>
                {
                    this.isTypeOfAddGridVisible = false;
                    this.TypeOfAddGrid.Visibility = Visibility.Collapsed;
                    this.ApplicationBar.IsVisible = true;
                };
            }

            transitionAddDirectory.Begin();
            transitionAddNumber.Begin();
        }

        /// <summary>
        /// Event handler for the contactsViewModel property change event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void ContactsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to IsFilterSelectorVisible are handled; all other property changes on
            // the contacts view model are ignored.
            if (e.PropertyName == "IsFilterSelectorVisible")
            {
                SwivelTransition transition = new SwivelTransition()
                {
                    Mode = App.ViewModelLocator.ContactsViewModel.IsFilterSelectorVisible ? SwivelTransitionMode.ForwardIn : SwivelTransitionMode.BackwardOut
                };

                var transitionAll = transition.GetTransition(this.AllFilterButton);
                var transitionAvailable = transition.GetTransition(this.AvailableFilterButton);
                var transitionNative = transition.GetTransition(this.NativeFilterButton);

                // Follows the same show and hide order as ShowHideAddGrid. The grid becomes
                // visible before animating in, and collapses only when the NativeFilterButton
                // animation completes.
                if (App.ViewModelLocator.ContactsViewModel.IsFilterSelectorVisible)
                {
                    this.ApplicationBar.IsVisible = false;
                    this.FilterGrid.Visibility = Visibility.Visible;
                }
                else
                {
                    transitionNative.Completed += (o, args) =>
                    {
                        this.FilterGrid.Visibility = Visibility.Collapsed;
                        this.ApplicationBar.IsVisible = true;
                    };
                }

                transitionAvailable.Begin();
                transitionAll.Begin();
                transitionNative.Begin();
            }
        }

        /// <summary>
        /// Only flips isLoaded once. After that, pivot selection changes start driving the
        /// application bar and the sticky setting.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.isLoaded)
            {
                // Only initialize it once, or else the pivot animation will be triggered
                this.isLoaded = true;
            }
        }

        #endregion

        #region Private methods

        private void Initialize()
        {
            // The filter grid always binds to the contacts view model, independently of the page's
            // own DataContext.
            this.FilterGrid.DataContext = App.ViewModelLocator.ContactsViewModel;

            // The DataContext is reassigned only when it differs, so returning to the page does
            // not re-evaluate every binding.
            if (this.DataContext == null || !this.DataContext.Equals(App.ViewModelLocator.HomePageViewModel))
            {
                this.DataContext = App.ViewModelLocator.HomePageViewModel;
            }

            TimeSpan initializationDelay = TimeSpan.FromMilliseconds(InitializationDelayMilliseconds);

            ContactsViewModel contactsViewModel = App.ViewModelLocator.ContactsViewModel;
            MessagesListViewModel messageListViewModel = App.ViewModelLocator.MessagesListViewModel;

            // Data contexts follow the sticky order. With Contacts sticky, the contacts pivot is
            // bound now and the message pivot is bound 200 ms later; view creation is queued in
            // between.
            if (IsContactsStickyView)
            {
                // Contacts will be loaded first, then MessageList
                this.InitializeContactsPivotDataContext(contactsViewModel);
                this.InitializeViewsAndPivots(initializationDelay);

                // Runs after the delay on the UI thread, so the non-sticky pivot is bound after
                // the sticky one.
                DispatcherHelper.RunDelayedOnUIThread(() =>
                {
                    this.InitializeMessageListPivotDataContext(messageListViewModel);
                }, initializationDelay);
            }
            else
            {
                // MessageList will be loaded first, then Contacts
                this.InitializeMessageListPivotDataContext(messageListViewModel);
                this.InitializeViewsAndPivots(initializationDelay);

                DispatcherHelper.RunDelayedOnUIThread(() =>
                {
                    this.InitializeContactsPivotDataContext(contactsViewModel);
                }, initializationDelay);
            }
            
            // Subscribed on every visit and removed in OnNavigatedFrom, so the dial pad and toast
            // follow call state only while the page is shown.
            if (this.ViewModel != null)
            {
                this.ViewModel.IsInCallChanged += this.HomePageViewModelOnIsInCallChanged;
            }
        }

        private void InitializeMessageViewAndPivot()
        {
            // Each call builds a new list view and places it as the pivot content, replacing
            // whatever the pivot showed.
            this.MessagesView = new MessagesListView()
            {
                // This is a hack to adjust the ListView "Visible Range" to the actual visible range.
                // ListView expects the size to be the one provided in the constructor.
                Margin = new Thickness(10d, -10d, 0d, 0d)
            };
            
            if (this.MessageListPivot != null)
            {
                // Header and content are only set when the pivot exists.
                this.MessageListPivot.Header = LocalizedStrings.HomeMessages;
                this.MessageListPivot.Content = this.MessagesView;
            }
        }

        private void InitializeContactsViewAndPivot()
        {
            this.ContactsView = new ContactsListView()
            {
                // This is a hack to adjust the ListView "Visible Range" to the actual visible range.
                // ListView expects the size to be the one provided in the constructor.
                Margin = new Thickness(10d, -20d, 0d, 0d)
            };

            // Header and content are only set when the pivot exists.
            if (this.ContactsPivot != null)
            {
                this.ContactsPivot.Header = LocalizedStrings.HomeContacts;
                this.ContactsPivot.Content = this.ContactsView;
            }
        }

        private void InitializeViewsAndPivots(TimeSpan initializationDelay)
        {
            // View creation is queued on the UI thread through DispatcherHelper, without an
            // explicit delay.
            DispatcherHelper.RunDelayedOnUIThread(() =>
            {
                // Both views are built only while neither exists, so they are created once per
                // page instance. On later visits the existing views are kept and this block is
                // skipped.
                if (this.ContactsView == null && this.MessagesView == null)
                {
                    // The sticky pivot's view is created first, and the other view follows after
                    // initializationDelay.
                    if (IsContactsStickyView)
                    {
                        this.InitializeContactsViewAndPivot();
                        DispatcherHelper.RunDelayedOnUIThread(() =>
                        {
                            this.InitializeMessageViewAndPivot();
                        }, initializationDelay);
                    }
                    else
                    {
                        this.InitializeMessageViewAndPivot();
                        DispatcherHelper.RunDelayedOnUIThread(() =>
                        {
                            this.InitializeContactsViewAndPivot();
                        }, initializationDelay);
                    }
                }
            });
        }

        private void InitializeMessageListPivotDataContext(MessagesListViewModel viewModel)
        {
            if (MessageListPivot != null)
            {
                // The data context is only set when it is unset or refers to another view model,
                // which avoids rebinding an unchanged list.
                if (MessageListPivot.DataContext == null || !MessageListPivot.DataContext.Equals(viewModel))
                {
                    MessageListPivot.DataContext = viewModel;
                }
            }
        }

        private void InitializeContactsPivotDataContext(ContactsViewModel contactsViewModel)
        {
            if (ContactsPivot != null)
            {
                // The data context is only set when it is unset or refers to another view model,
                // which avoids rebinding an unchanged list.
                if (ContactsPivot.DataContext == null || !ContactsPivot.DataContext.Equals(contactsViewModel))
                {
                    this.ContactsPivot.DataContext = contactsViewModel;
                }
            }
        }
        
        /// <summary>
        /// Re-evaluates the dial pad's enabled state on every call-state change. The toast is only
        /// hidden here; OnNavigatedTo is what shows it.
        /// </summary>
        private void HomePageViewModelOnIsInCallChanged(object sender, EventArgs eventArgs)
        {
            this.SetDialpadButtonClickability();

            // Hide In Call Toast.
            if (!this.ViewModel.IsInCall)
            {
                this.inCallToast.Visibility = Visibility.Collapsed;
            }
        }

        private void ShowPivotFromSettings()
        {
            // Any setting other than Messages selects the contacts pivot and its application bar.
            bool isMessagesPivot = ViewModel.StickyViewSetting == HomeView.Messages;
            if (isMessagesPivot)
            {
                this.HomePivot.SelectedItem = this.MessageListPivot;
                TurnOnMessagesApplicationBar();
            }
            else
            {
                this.HomePivot.SelectedItem = this.ContactsPivot;
                TurnOnContactsApplicationBar();
            }
        }

        private void HomePivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.isLoaded)
            {
                // Each selection persists the chosen pivot as the sticky view, so the next visit
                // opens on it.
                if (HomePivot.SelectedItem == ContactsPivot)
                {
                    this.TurnOnContactsApplicationBar();
                    this.ViewModel.StickyViewSetting = HomeView.Contacts;
                }
                else if (HomePivot.SelectedItem == MessageListPivot)
                {
                    this.TurnOnMessagesApplicationBar();
                    this.ViewModel.StickyViewSetting = HomeView.Messages;
                }
            }
        }

        private void TurnOnContactsApplicationBar()
        {
            // viewBlocked acts as the marker that the contacts layout is present. A repeated call,
            // such as the one in AppBar_StartConversation_Click after a selection change already
            // switched the bar, leaves the bar untouched.
            if (!ApplicationBar.MenuItems.Contains(this.viewBlocked))
            {
                // The bar is cleared entirely before the contacts layout is added. The dial pad's
                // enabled state is then reapplied to the re-added button.
                ApplicationBar.MenuItems.Clear();
                ApplicationBar.Buttons.Clear();

                ApplicationBar.MenuItems.Add(this.viewBlocked);
                ApplicationBar.MenuItems.Add(this.SettingsMenuItem);
                ApplicationBar.MenuItems.Add(this.SignOutMenuItem);
                ApplicationBar.Buttons.Add(this.addContact);
                ApplicationBar.Buttons.Add(this.DialpadButton);

                this.SetDialpadButtonClickability();
            }
        }

        private void TurnOnMessagesApplicationBar()
        {
            // AddMessageButton marks the messages layout; only the contacts layout contains
            // viewBlocked.
            if (!ApplicationBar.Buttons.Contains(this.AddMessageButton))
            {
                // The bar is cleared entirely before the messages layout is added. The dial pad's
                // enabled state is then reapplied to the re-added button.
                ApplicationBar.MenuItems.Clear();
                ApplicationBar.Buttons.Clear();

                ApplicationBar.MenuItems.Add(this.markAllRead);
                ApplicationBar.MenuItems.Add(this.SettingsMenuItem);
                ApplicationBar.MenuItems.Add(this.SignOutMenuItem);
                ApplicationBar.Buttons.Add(this.AddMessageButton);
                ApplicationBar.Buttons.Add(this.DialpadButton);

                this.SetDialpadButtonClickability();
            }
        }

        private void CreateApplicationBar()
        {
            // Create menu items
            this.SettingsMenuItem = new ElroTolicationBarMenuItem
            {
                Text = LocalizedStrings.ApplicationBarMenuItem_Settings,
            };

            // Settings and SignOut items are shared by both bar layouts. They are added after the
            // pivot-specific item in each layout.
            this.SettingsMenuItem.Click += this.AppBar_Settings_Click;

            this.SignOutMenuItem = new ElroTolicationBarMenuItem
            {
                Text = LocalizedStrings.ApplicationBarMenuItem_SignOut
            };

            this.SignOutMenuItem.Click += this.AppBar_SignOut_Click;

            this.markAllRead = new ApplicationBarMenuItem
            {
                Text = LocalizedStrings.ApplicationBarMenuItem_MarkAllRead,
            };

            this.markAllRead.Click += this.AppBar_MarkAllRead_Click;

            this.viewBlocked = new ApplicationBarMenuItem
            {
                Text = LocalizedStrings.ApplicationBarMenuItem_ViewBlocked,
            };

            this.viewBlocked.Click += this.AppBar_ViewBlocked_Click;

            // Sets the initial state at construction. OnNavigatedTo and
            // BlockedContacts_CollectionChanged keep it current afterwards.
            this.viewBlocked.IsEnabled = HasBlockedUsers();

            // Create buttons
            this.addContact = new ApplicationBarIconButton
            {
                IconUri = new Uri(@"/Images/btn_add_contact.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_AddPeople,
            };

            this.addContact.Click += this.AppBar_AddContact_Click;

            this.AddMessageButton = new ElroTolicationBarIconButton
            {
                IconUri = new Uri(@"/Images/btn_add.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_StartConversation,
            };

            this.AddMessageButton.Click += this.AppBar_StartConversation_Click;

            this.DialpadButton = new ElroTolicationBarIconButton
            {
                IconUri = new Uri(@"/Images/btn_dialpad.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_Dialpad
            };

            this.DialpadButton.Click += this.AppBar_Dialpad_Click;
        }

        /// <summary>
        /// Makes sure the state of the dial pad button is updated to respect the top toast visbility.
        /// </summary>
        private void SetDialpadButtonClickability()
        {
            if (this.DialpadButton != null)
            {
                // The dial pad is disabled for as long as the view model reports a call in
                // progress. The update is dispatched to the UI thread through DispatcherHelper.
                DispatcherHelper.InvokeOnUiThread(() => this.DialpadButton.IsEnabled = !this.ViewModel.IsInCall);
            }
        }

        /// <summary>
        /// Handles the Add Contact To Message event of the AppBar_StartConversation_Click control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AppBar_StartConversation_Click(object sender, EventArgs e)
        {
            // With no selected contacts, the user is told so and moved to the contacts pivot
            // instead of navigating. No transitions are stored in that case.
            if (App.ViewModelLocator.ContactsViewModel.SelectedContacts.Count == 0)
            {
                MessageBox.Show(LocalizedStrings.HomePageEmptyContactList);
                this.HomePivot.SelectedItem = this.ContactsPivot;
                this.TurnOnContactsApplicationBar();
                return;
            }

            // Stores and clears the transitions before leaving, so OnNavigatedTo can reinstate
            // them on return.
            RemoveAndStoreTransition();

            NavigationHelper.Navigate(LocationStrings.VIEW_CONTACTSELECTION);
        }

        private void RemoveAndStoreTransition()
        {
            // Saves the page's current in and out transitions, then sets both to null. The
            // following navigation away therefore runs without them.
            this.transitionIn = TransitionService.GetNavigationInTransition(this);
            this.transitionOut = TransitionService.GetNavigationOutTransition(this);
            TransitionService.SetNavigationInTransition(this, null);
            TransitionService.SetNavigationOutTransition(this, null);
        }

        /// <summary>
        /// Handles the Click event of the dial pad application bar button.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AppBar_Dialpad_Click(object sender, EventArgs e)
        {
            // Stores and clears the transitions before leaving, so OnNavigatedTo can reinstate
            // them on return.
            RemoveAndStoreTransition();

            NavigationHelper.Navigate(LocationStrings.VIEW_DIALPAD);
        }

        /// <summary>
        /// Handles the AddContact event of the AppBar_AddContact_Click control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AppBar_AddContact_Click(object sender, EventArgs e)
        {
            // Opens the overlay that offers adding a contact by number or from the directory. It
            // hides the application bar until closed.
            this.ShowHideAddGrid(true);
        }

        /// <summary>
        /// Handles the Settings event of the AppBar_Settings_Click control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AppBar_Settings_Click(object sender, EventArgs e)
        {
            NavigationHelper.Navigate(LocationStrings.VIEW_SETTINGS);
        }

        private void AppBar_ViewBlocked_Click(object sender, EventArgs e)
        {
            NavigationHelper.Navigate(LocationStrings.VIEW_BLOCKED_CONTACTS);
        }

        private void AppBar_MarkAllRead_Click(object sender, EventArgs e)
        {
            // Marks every conversation in the message list as read through the messages view
            // model, without leaving the page.
            App.ViewModelLocator.MessagesListViewModel.MarkAllAsRead();
        }

        /// <summary>
        /// Handles the SignOut event of the AppBar_SignOut_Click control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void AppBar_SignOut_Click(object sender, EventArgs e)
        {
            NavigationHelper.Navigate(LocationStrings.VIEW_LOGOUT);
        }
        
        private void BtnDebug_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NavigationHelper.Navigate(LocationStrings.VIEW_DEBUG);
        }

        private void MeButton_Click(object sender, RoutedEventArgs e)
        {
            RemoveAndStoreTransition();

            NavigationHelper.Navigate(LocationStrings.VIEW_MYINFO);
        }

        private void AddNumber_Click(object sender, RoutedEventArgs e)
        {
            // Starts hiding the add grid, then navigates to the add-number view with the
            // add-contact parameter set to "true".
            this.ShowHideAddGrid(false);
            NavigationHelper.Navigate(LocationStrings.VIEW_SKYPEOUTCONTACT, LocationStrings.PARAMETER_SKYPEOUT_ADDCONTACT, "true");
        }

        private void AddDirectory_Click(object sender, RoutedEventArgs e)
        {
            // Starts hiding the add grid, then navigates to the directory search view.
            this.ShowHideAddGrid(false);
            NavigationHelper.Navigate(LocationStrings.VIEW_CONTACTS_SEARCH);
        }

        /// <summary>
        /// Handles the Click event of the BtnDebug control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void BtnDebug_Click(object sender, RoutedEventArgs e)
        {
            NavigationHelper.Navigate(LocationStrings.VIEW_DEBUG);
        }

        /// <summary>
        /// Handles the StateChanged event of the application bar.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            // The "as" cast passes null when the sender is not an ApplicationBar.
            PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
        }

        /// <summary>
        /// Handles the Tap event of the InCallToast control.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void InCallToast_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Builds the conversation navigation parameters: the ongoing conversation id, plus a
            // call kind that is the incoming-call value for a dialog and the conference-call value
            // otherwise.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(LocationStrings.PARAMETER_OID, this.ViewModel.OngoingConversationId.ToString());
            if (this.ViewModel.IsDialog)
            {
                parameters.Add(LocationStrings.PARAMETER_CALL, LocationStrings.PARAMETER_INCOMING_CALL);
            }
            else
            {
                parameters.Add(LocationStrings.PARAMETER_CALL, LocationStrings.PARAMETER_CONFERENCE_CALL);
            }

            NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, parameters);
        }

        #endregion
    }
}
