/*
 * Shows the signed-in user's profile and account details on a two-item pivot bound to the shared
 * AccountViewModel. Navigating to the page binds the view model, subscribes to its visual-state
 * changes, rebuilds the application bar, restores any tombstoned pivot and scroll positions, and
 * then picks the bar that matches the selected pivot item. Navigating away removes the
 * subscription and saves the same three controls' state. An orientation change plays a rotate
 * transition chosen from the old and new orientation, then switches visual states. A swipe that
 * changes the pivot item slides in the last element of each row after a delay, and taps on the
 * slabs open web links.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Cyvotra.Resources;
using Cyvotra.ViewModels;
using Cyvotra.Common;


namespace Cyvotra.View
{
    public partial class MyInfoPage : PhoneApplicationPage
    {
        /// <summary>
        /// The values match the pivot indexes, Profile being 0 and Account 1. The casts to and from
        /// Pivot.SelectedIndex depend on this order.
        /// </summary>
        enum SelectedPivot { Profile, Account };

        /// <summary>
        /// Set to true in OnNavigatedTo unless arriving by Back, and reset to false by Loaded.
        /// While it is true, OnBackKeyPress cancels the back key.
        /// </summary>
        private bool isLoadingPage;
        ApplicationBarMenuItem signOut;
        ApplicationBarMenuItem settings;
        /// <summary>
        /// The orientation last applied. OnOrientationChanged receives only the new orientation, so
        /// it reads this value to choose the rotation direction.
        /// </summary>
        PageOrientation currentOrientation;
        /// <summary>
        /// Created again on every navigation, but only ShowProfileApplicationBar puts it on the
        /// bar.
        /// </summary>
        private ApplicationBarIconButton editProfileButton;
        /// <summary>
        /// Captured when a manipulation starts, so OnManipulationCompleted can tell whether the
        /// swipe changed the pivot item.
        /// </summary>
        private SelectedPivot selectedPivotAtStartOfManipulation;

        public MyInfoPage()
        {
            InitializeComponent();
            this.Loaded += (sender, e) => { this.isLoadingPage = false; };

            // Once the fade-in finishes, the avatar's opacity is set directly to fully visible.
            ProfileFadeInStoryBoard.Completed += (o, args) =>
            {
                ProfileAvatar.Opacity = 1;
            };

            this.ManipulationStarted += (sender, args) =>
                {
                    selectedPivotAtStartOfManipulation = (SelectedPivot)Pivot.SelectedIndex;
                };

            this.ManipulationCompleted += this.OnManipulationCompleted;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A Back navigation leaves the flag false, so the back key works at once. Other
            // navigations block it until Loaded fires.
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;

            base.OnNavigatedTo(e);
            // A handler is added on every visit and removed in OnNavigatingFrom, so each visit
            // holds exactly one subscription.
            App.ViewModelLocator.AccountViewModel.VisualStateChanged += this.OnVisualStateChanged;

            // Assigns the shared view model only when the page is not already bound to it.
            if (this.DataContext == null || !this.DataContext.Equals(App.ViewModelLocator.AccountViewModel))
            {
                this.DataContext = App.ViewModelLocator.AccountViewModel;
            }

            // Both methods clear their bar collections first, so repeated navigations do not
            // duplicate buttons or menu items.
            this.CreateApplicationBarButtons();
            this.CreateMenuItems();

            // State is non-empty only when OnNavigatingFrom saved it for tombstoning. The pivot is
            // restored before the bar is chosen below, so the bar matches the restored item.
            if (this.State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, this.Pivot);
                TombstoneHelper.RestoreState(this, this.AccountScrollViewer);
                TombstoneHelper.RestoreState(this, this.ProfileScrollViewer);
            }

            // Show the correct application bar
            if (this.Pivot.SelectedIndex == 1)
            {
                ShowAccountApplicationBar();
            }
            else
            {
                ShowProfileApplicationBar();
            }

            // in order to correctly show the page in new orientation we have to save the current orientation 
            currentOrientation = this.Orientation;
            ProfileFadeInStoryBoard.Begin();
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            (this.DataContext as AccountViewModel).VisualStateChanged -= this.OnVisualStateChanged;
            ProfileFadeOutStoryBoard.Begin();

            base.OnNavigatingFrom(e);
            // Old entries are dropped, so only values saved below survive. If ShouldTombstone
            // returns false the dictionary stays empty, and OnNavigatedTo then skips restoring.
            this.State.Clear();

            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, this.Pivot);
                TombstoneHelper.SaveState(this, this.AccountScrollViewer);
                TombstoneHelper.SaveState(this, this.ProfileScrollViewer);
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        protected override void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            // Pairs not listed below, such as a repeat of the same orientation or any PortraitDown
            // case, keep the transition's default mode. For example, PortraitUp to LandscapeRight
            // gives In90Clockwise, and LandscapeLeft to LandscapeRight gives
            // In180Counterclockwise.
            RotateTransition rotateTransition = new RotateTransition();

            switch (currentOrientation)
            {
                case PageOrientation.PortraitUp:
                    switch (e.Orientation)
                    {
                        case PageOrientation.LandscapeLeft: rotateTransition.Mode = RotateTransitionMode.In90Counterclockwise; break;
                        case PageOrientation.LandscapeRight: rotateTransition.Mode = RotateTransitionMode.In90Clockwise; break;
                    }
                    break;

                case PageOrientation.LandscapeLeft:
                    switch (e.Orientation)
                    {
                        case PageOrientation.PortraitUp: rotateTransition.Mode = RotateTransitionMode.In90Clockwise; break;
                        case PageOrientation.LandscapeRight: rotateTransition.Mode = RotateTransitionMode.In180Counterclockwise; break;
                    }
                    break;

                case PageOrientation.LandscapeRight:
                    switch (e.Orientation)
                    {
                        case PageOrientation.PortraitUp: rotateTransition.Mode = RotateTransitionMode.In90Counterclockwise; break;
                        case PageOrientation.LandscapeLeft: rotateTransition.Mode = RotateTransitionMode.In180Counterclockwise; break;
                    }
                    break;
            }

            var transition = rotateTransition.GetTransition(this);
            // A new transition is built for each orientation change and is stopped when it
            // finishes.
            transition.Completed += (sender, args) => transition.Stop();
            transition.Begin();

            // Plain Landscape sets only LandscapeState. LandscapeLeft and LandscapeRight also pick
            // their own state from a second group. Every other value, including the portrait
            // variants, gets PortraitState and NoLandscape.
            if (e.Orientation == PageOrientation.Landscape ||
                e.Orientation == PageOrientation.LandscapeLeft ||
                e.Orientation == PageOrientation.LandscapeRight)
            {

                VisualStateManager.GoToState(this, LandscapeState.Name, true);

                if (e.Orientation == PageOrientation.LandscapeRight)
                {
                    VisualStateManager.GoToState(this, LandscapeRight.Name, true);
                }
                else if (e.Orientation == PageOrientation.LandscapeLeft)
                {
                    VisualStateManager.GoToState(this, LandscapeLeft.Name, true);
                }
            }
            else
            {
                VisualStateManager.GoToState(this, PortraitState.Name, true);
                VisualStateManager.GoToState(this, NoLandscape.Name, true);
            }

            // Recorded after the rotation is chosen, so the next change compares against this
            // orientation.
            currentOrientation = e.Orientation;

            base.OnOrientationChanged(e);
        }

        private void OnVisualStateChanged(object sender, VisualStateEventArgs e)
        {
            // Applies state names raised by the view model, without transitions.
            VisualStateManager.GoToState(this, e.VisualState, false);
        }

        private void CreateApplicationBarButtons()
        {
            // The edit button is only built here. Whether it is shown is left to
            // ShowProfileApplicationBar and ShowAccountApplicationBar.
            this.ApplicationBar.Buttons.Clear();

            this.editProfileButton = new ApplicationBarIconButton();
            this.editProfileButton.IconUri = new Uri("/Images/btn_edit.png", UriKind.Relative);
            this.editProfileButton.Text = LocalizedStrings.MyInfo_Edit;
            this.editProfileButton.Click += this.OnEditProfileClick;
        }

        private void CreateMenuItems()
        {
            this.ApplicationBar.MenuItems.Clear();

            settings = new ApplicationBarMenuItem();
            settings.Text = LocalizedStrings.ApplicationBarMenuItem_Settings;
            settings.Click += new EventHandler(AppBar_Settings_Click);

            signOut = new ApplicationBarMenuItem();
            signOut.Text = LocalizedStrings.ApplicationBarMenuItem_SignOut;
            signOut.Click += new EventHandler(AppBar_SignOut_Click);

            this.ApplicationBar.MenuItems.Add(settings);
            this.ApplicationBar.MenuItems.Add(signOut);

        }


        private void AppBar_Settings_Click(object sender, EventArgs e)
        {
            NavigationHelper.Navigate(Cyvotra.Resources.LocationStrings.VIEW_SETTINGS);
        }

        private void AppBar_SignOut_Click(object sender, EventArgs e)
        {
            NavigationHelper.Navigate(Cyvotra.Resources.LocationStrings.VIEW_LOGOUT);
        }


        private void ShowProfileApplicationBar()
        {
            this.ApplicationBar.Buttons.Clear();

            // The Profile item is the only one with a button: edit.
            this.ApplicationBar.Buttons.Add(this.editProfileButton);

            this.ApplicationBar.Mode = ApplicationBarMode.Default;
        }

        private void ShowAccountApplicationBar()
        {
            this.ApplicationBar.Buttons.Clear();

            // The Account item shows no buttons, so the bar collapses to its minimized form,
            // leaving the menu reachable.
            this.ApplicationBar.Mode = ApplicationBarMode.Minimized;
        }

        /// <summary>
        /// Handles the SelectionChanged event of the Pivot control.
        /// </summary>
        /// <remarks>
        /// We only use this hook to decide which AppBar to show.
        /// </remarks>
        private void Pivot_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 1 is the Account item. Any other index, including -1, falls back to the
            // Profile bar.
            if (this.Pivot.SelectedIndex == 1)
            {
                ShowAccountApplicationBar();
            }
            else
            {
                ShowProfileApplicationBar();
            }
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs args)
        {
            // Animates only when the swipe actually changed the item. A translation X of zero or
            // less, meaning leftward or no movement, counts as a left swipe. For example, X = -120
            // gives SwipeDirection.Left.
            if (this.Pivot.SelectedIndex != (int)this.selectedPivotAtStartOfManipulation)
            {
                this.DoSecondaryTextSlideAnimations(args.TotalManipulation.Translation.X <= 0 ? SwipeDirection.Left : SwipeDirection.Right);
            }
        }

        private void DoSecondaryTextSlideAnimations(SwipeDirection direction)
        {
            StackPanel container;

            // A SelectedIndex outside 0 and 1 reaches the default branch and throws.
            switch ((SelectedPivot)this.Pivot.SelectedIndex)
            {
                case SelectedPivot.Profile:
                    container = this.ProfileItemsContainer;
                    break;
                case SelectedPivot.Account:
                    container = this.AccountItemsContainer;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Did someone add a pivot to the MyInfoPage?");
            }

            foreach (var item in container.Children)
            {
                // Every child of the container is cast to Grid. Any other element type makes the
                // cast throw.
                Grid child = (Grid)item;

                // Grids with no children are skipped. Otherwise only the last child of each row
                // slides in.
                if (child.Children.Count > 0)
                {
                    SlideTransition transition = new SlideTransition
                    {
                        Mode = direction == SwipeDirection.Left ? SlideTransitionMode.SlideLeftFadeIn : SlideTransitionMode.SlideRightFadeIn
                    };

                    ITransition t = transition.GetTransition(child.Children.Last());

                    // All rows start together 200 ms later. The null check covers GetTransition
                    // returning no transition.
                    DispatcherHelper.RunDelayedOnUIThread(() =>
                    {
                        if (t != null)
                        {
                            t.Begin();
                        }
                    }
                    , TimeSpan.FromMilliseconds(200));
                }
            }
        }

        private void Grid_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Tapping the profile grid opens the in-app edit page, while the bar's edit button
            // opens a web link instead.
            NavigationHelper.Navigate(Cyvotra.Resources.LocationStrings.MYINFO_EDIT);
        }


        private void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            // The sender is passed through an as-cast, so a sender that is not an ApplicationBar
            // arrives as null. The bar's opacity follows whether its menu is open.
            PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
        }

        private void OnEditProfileClick(object sender, EventArgs e)
        {
            // Opens the account link through the helper's Try method rather than navigating inside
            // the app.
            WebBrowserHelper.TryNavigateTo(LocalizedLinksHelper.LinkMyAccount);
        }

        private void CreditSlab_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserHelper.TryNavigateTo(LocalizedLinksHelper.LinkCyvotraCredit);
        }

        private void OnlineNumberSlab_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserHelper.TryNavigateTo(LocalizedLinksHelper.LinkOnlineNumber);
        }

        private void CallForwardingSlab_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserHelper.TryNavigateTo(LocalizedLinksHelper.LinkCallForwarding);
        }


        private void VoiceMailSlab_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserHelper.TryNavigateTo(LocalizedLinksHelper.LinkVoicemail);
        }

        private void Homepage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Navigates only when the view model exists and HomePage is non-empty. Otherwise the
            // tap does nothing.
            if (App.ViewModelLocator.AccountViewModel != null && !string.IsNullOrEmpty(App.ViewModelLocator.AccountViewModel.HomePage))
            {
                WebBrowserHelper.TryNavigateTo(App.ViewModelLocator.AccountViewModel.HomePage);
            }
        }

    }
}
