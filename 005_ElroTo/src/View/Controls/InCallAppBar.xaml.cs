/*
 * Routes the call bar's button events to the page's ConversationViewModel and its CallViewModel,
 * both read fresh from the DataContext on each event, so no handler acts while the context is
 * missing or holds no call. The mute and speaker handlers compare the toggle's new checked state
 * with the call's own flag and run the command only when the two differ. The dial pad button just
 * copies its state into the view model. The video settings button opens the settings on tap and,
 * on click, resets its checked state to whether the own video is on.
 */
namespace Cyvotra.View
{
    using System.Windows;
    using System.Windows.Controls;
    using Cyvotra.ViewModels;
    using GestureEventArgs = System.Windows.Input.GestureEventArgs;

    /// <summary>
    /// The bar of the call's buttons on the conversation page: mute, speaker, keypad, video settings and end call.
    /// Its data context is the page's <see cref="ConversationViewModel"/>.
    /// </summary>
    public partial class InCallAppBar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InCallAppBar"/> class.
        /// </summary>
        public InCallAppBar()
        {
            this.InitializeComponent();
        }

        private ConversationViewModel ConversationViewModel
        {
            get { return this.DataContext as ConversationViewModel; }
        }

        private CallViewModel Call
        {
            get { return this.ConversationViewModel == null ? null : this.ConversationViewModel.Call; }
        }

        private void OnMuteButtonChanged(object sender, RoutedEventArgs e)
        {
            var call = this.Call;
            // IsChecked is a nullable bool, and comparing it with true counts null as unchecked:
            // with Muted true and the button unchecked the two differ, so MuteCall runs once to
            // bring the call in line.
            if (call != null && call.Muted != (this.InCallMuteButton.IsChecked == true))
            {
                call.MuteCall.Execute(null);
            }
        }

        private void OnSpeakerButtonChanged(object sender, RoutedEventArgs e)
        {
            var call = this.Call;
            // The same comparison as for mute: ToggleAudioDevice runs only when the button's state
            // and IsSpeakerSelected disagree.
            if (call != null && call.IsSpeakerSelected != (this.InCallSpeakerButton.IsChecked == true))
            {
                call.ToggleAudioDevice.Execute(null);
            }
        }

        private void OnDialPadButtonChanged(object sender, RoutedEventArgs e)
        {
            var conversationViewModel = this.ConversationViewModel;
            if (conversationViewModel != null)
            {
                conversationViewModel.IsInCallDialPadButtonChecked = this.InCallDialPadButton.IsChecked == true;
            }
        }

        private void OnVideoSettingsButtonTap(object sender, GestureEventArgs e)
        {
            var conversationViewModel = this.ConversationViewModel;
            if (conversationViewModel != null)
            {
                // The gesture's event args are passed on as the command's parameter.
                conversationViewModel.OpenInCallVideoSettings.Execute(e);
            }
        }

        private void OnVideoSettingsButtonClick(object sender, RoutedEventArgs e)
        {
            // The button shows whether the own video is on, not its own clicks.
            var conversationViewModel = this.ConversationViewModel;
            if (conversationViewModel != null)
            {
                this.InCallVideoSettingsButton.IsChecked = conversationViewModel.IsOutgoingVideoEnabled;
            }
        }

        private void OnEndCallButtonClick(object sender, RoutedEventArgs e)
        {
            var call = this.Call;
            // EndCall runs only when its CanExecute allows it.
            if (call != null && call.EndCall.CanExecute(null))
            {
                call.EndCall.Execute(null);
            }
        }
    }
}
