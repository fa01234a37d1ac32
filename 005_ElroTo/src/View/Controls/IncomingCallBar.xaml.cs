namespace Cyvotra.View
{
    using System.Windows;
    using System.Windows.Controls;
    using Cyvotra.ViewModels;

    /// <summary>
    /// The bar shown while a call rings for me: answer, answer with video (for a video call) and ignore.
    /// Its data context is the page's <see cref="ConversationViewModel"/>.
    /// </summary>
    public partial class IncomingCallBar : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncomingCallBar"/> class.
        /// </summary>
        public IncomingCallBar()
        {
            this.InitializeComponent();
        }

        private CallViewModel Call
        {
            get
            {
                var conversationViewModel = this.DataContext as ConversationViewModel;
                return conversationViewModel == null ? null : conversationViewModel.Call;
            }
        }

        private void OnAnswerCallButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.Call != null)
            {
                this.Call.AnswerCall.Execute(null);
            }
        }

        private void OnAnswerVideoCallButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.Call != null)
            {
                this.Call.AnswerVideoCall.Execute(null);
            }
        }

        private void OnRejectCallButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.Call != null && this.Call.RejectCall.CanExecute(null))
            {
                this.Call.RejectCall.Execute(null);
            }
        }
    }
}
