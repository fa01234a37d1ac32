/*
 * Code-behind for a page that edits a conversation topic. It reads the conversation id from the
 * query string, binds a view model made for it, and on Save or the Enter key passes the text box
 * contents to SetTopicViewModel.SetTopic before going back. Cancel goes back without saving. The
 * page also blocks the back key until Loaded fires, and on orientation changes it plays a rotate
 * transition and shifts its margin. It also switches the app bar opacity as the text box gains or
 * loses focus.
 */
namespace Cyvotra.View
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.ViewModels;

    public partial class SetTopicPage
    {
        /// <summary>
        /// True from a non-back navigation until Loaded fires. While it is set, OnBackKeyPress
        /// cancels back presses.
        /// </summary>
        private bool isLoadingPage;

        public SetTopicPage()
        {
            this.InitializeComponent();

            this.Loaded += (sender, e) => this.isLoadingPage = false;
            // The app bar buttons are added in the constructor, so they are created once per page
            // instance rather than once per navigation.
            this.CreateApplicationBar();
            this.OrientationChanged += OnOrientationChanged;
        }

        /// <summary>
        /// Returns null if DataContext is not a SetTopicViewModel, for example before the first
        /// navigation has assigned it.
        /// </summary>
        private SetTopicViewModel SetTopicViewModel
        {
            get
            {
                return this.DataContext as SetTopicViewModel;
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;
            base.OnNavigatedTo(e);

            string conversationOidAsString;
            if(!this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_ID, out conversationOidAsString))
            {
                // The page cannot work without a conversation id, so a missing parameter is
                // treated as an error. A non-numeric value makes uint.Parse throw on the next
                // line.
                throw new ArgumentException("Could not extract conversationOid when navigated to");
            }

            uint conversationOid = uint.Parse(conversationOidAsString);
            var setTopicViewModel = App.ViewModelLocator.SetTopicViewModelFactory.CreateViewModel(conversationOid);

            // Avoid setting data context twice
            if(this.DataContext == null || !this.DataContext.Equals(setTopicViewModel))
            {
                // The DataContext is reassigned only when the factory returns a view model that is
                // not equal to the current one, so the existing bindings keep their source.
                this.DataContext = setTopicViewModel;
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            //Inform the user with a flipping Transition
            var flipTransition = new RotateTransition();
            // The transition targets the frame's current page, read from the root visual, rather
            // than this instance. The casts require RootVisual to be a PhoneApplicationFrame whose
            // Content is a PhoneApplicationPage.
            var phoneApplicationPage = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            var transition = flipTransition.GetTransition(phoneApplicationPage);
            // The transition stops itself once its Completed event fires.
            transition.Completed += (senderTransition, args) => transition.Stop();
            transition.Begin();

            // Workaround: Flipping the keyboard in landscape mode, 
            // it doesn't animate the screen moving to the left/right
            if (this.Orientation == PageOrientation.Landscape ||
                this.Orientation == PageOrientation.LandscapeLeft ||
                this.Orientation == PageOrientation.LandscapeRight)
            {
                // LandscapeRight gets a 72-pixel left margin and the other landscape values get a
                // 72-pixel right margin. Portrait clears the margin.
                this.Margin = this.Orientation == PageOrientation.LandscapeRight
                                  ? new Thickness(72, 0, 0, 0)
                                  : new Thickness(0, 0, 72, 0);
            }
            else
            {
                this.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        private void SaveButtonClicked(object sender, EventArgs e)
        {
            this.SetTopic();
        }

        /// <summary>
        /// Saves first, then navigates back. Both the Save button and the Enter key route through
        /// here.
        /// </summary>
        private void SetTopic()
        {
            this.SetTopicViewModel.SetTopic(this.TopicTextBox.Text);
            this.NavigationService.GoBack();
        }

        private void CancelButtonClicked(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();
        }

        private void TopicTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Fire the set topic command when the user hits the "Go" button
            if (e.Key == Key.Enter)
            {
                this.SetTopic();
            }
        }

        private void CreateApplicationBar()
        {
            var saveButton = new ApplicationBarIconButton
                {
                    IconUri = new Uri("/Images/btn_accept.png", UriKind.Relative),
                    Text = LocalizedStrings.ApplicationBarButton_Save
                };
            saveButton.Click += this.SaveButtonClicked;
            this.ApplicationBar.Buttons.Add(saveButton);

            var cancelButton = new ApplicationBarIconButton
            {
                IconUri = new Uri("/Images/btn_reject.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_Cancel
            };
            cancelButton.Click += this.CancelButtonClicked;
            this.ApplicationBar.Buttons.Add(cancelButton);
        }

        /// <summary>
        /// Passes the app bar and whether its menu is showing to PageLayoutUtils. Because sender is
        /// cast with as, a sender that is not an ApplicationBar is passed on as null.
        /// </summary>
        private void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
        }

        /// <summary>
        /// Full opacity while the text box has focus and three-quarter opacity after it loses
        /// focus, both taken from the values held in GlobalStrings.
        /// </summary>
        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            this.ApplicationBar.Opacity = GlobalStrings.FullOpacityForApplicationBar;
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            this.ApplicationBar.Opacity = GlobalStrings.ThreeFourthsOpacityForApplicationBar;
        }
    }
}
