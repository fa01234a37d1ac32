/*
 * Lets the user write and send a contact request to the contact whose id is in the navigation
 * query. OnNavigatedTo builds a one-to-one conversation view model from that id and the
 * native-contact flag. It then either restores message text saved at tombstoning or fills in a
 * default message naming the contact, and OnNavigatingFrom saves the text again when tombstoning
 * is due. Tapping send runs the conversation's request command through late binding and goes back.
 * A static focus flag, kept by the text box focus handlers, lets the orientation handler put focus
 * back in the text box after rotating.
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
    using Cyvotra.ViewModels;

    public partial class ContactRequestPage : PhoneApplicationPage
    {
        private ConversationViewModel conversationViewModel;
        private bool isLoadingPage;
        /// <summary>
        /// Static, so every instance of this page shares the value.
        /// </summary>
        private static bool isRequestBoxFocused = false;

        public ContactRequestPage()
        {
            InitializeComponent();
            Loaded += (sender, e) => this.isLoadingPage = false;
            OrientationChanged += OnOrientationChanged;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;
            base.OnNavigatedTo(e);

            string contactId;

            if (!NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_ID, out contactId))
            {
                // A missing id throws instead of showing a page with no conversation behind it.
                throw new ArgumentException("Could not extract contactId when navigated to");
            }

            conversationViewModel = App.ViewModelLocator.ConversationViewModelFactory.CreateOneToOneViewModel(contactId, this.IsNativeContact);
            this.DataContext = conversationViewModel;

            // A non-empty State means saved tombstone data exists, so the user's edited text takes
            // precedence over the default message.
            if (this.State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, RequestMessageTextBox);
            }
            else
            {
                RequestMessageTextBox.Text = string.Format(LocalizedStrings.ContactRequestPage_RequestMessage, conversationViewModel.ContactRealName);
            }
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            // State is cleared first, so text from an earlier save is not restored after a
            // navigation that does not tombstone.
            this.State.Clear();
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, RequestMessageTextBox);
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private void SendRequestButton_Tap(object sender, GestureEventArgs e)
        {
            if (this.RequestMessageTextBox.Text != null)
            {
                // The command is resolved by the name SendContactRequest at run time, so that name
                // must match a command on the conversation object.
                var contactRequestCommand = LateBinding.GetCommand(conversationViewModel.Conversation, "SendContactRequest");
                contactRequestCommand.Execute(RequestMessageTextBox.Text);
            }
            // The page goes back whether or not a request was sent.
            NavigationService.GoBack();
        }

        private bool IsNativeContact
        {
            get
            {
                string navigationParameter;
                // An absent parameter means false. A present value that is neither true nor false
                // makes bool.Parse throw.
                return NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_NATIVE_CONTACT, out navigationParameter) && bool.Parse(navigationParameter);
            }
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            this.Focus();
            var transition = new RotateTransition();
            // The transition is built for whichever page is the frame's current content.
            PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            ITransition rotateTransition = transition.GetTransition(page);
            // Stopping the transition on completion ends it once it has played.
            rotateTransition.Completed += (a, b) => rotateTransition.Stop();
            rotateTransition.Begin();

            // The static flag, set by the text box focus handlers, decides whether focus goes back
            // to the request box after the rotation.
            if (isRequestBoxFocused)
            {
                RequestMessageTextBox.Focus();
            }
        }

        private void RequestTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            isRequestBoxFocused = true;
        }

        private void RequestTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            isRequestBoxFocused = false;
        }
    }
}
