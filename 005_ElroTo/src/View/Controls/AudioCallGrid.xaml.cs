namespace Cyvotra.View
{
    using System.Windows;
    using System.Windows.Controls;
    using Cyvotra.ViewModels;

    /// <summary>
    /// The choice of how to call a contact that has phone numbers: a Cyvotra call, or its mobile, home or office number.
    /// Its data context is the page's <see cref="ConversationViewModel"/>.
    /// </summary>
    public partial class AudioCallGrid : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AudioCallGrid"/> class.
        /// </summary>
        public AudioCallGrid()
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

        private void OnStartCyvotraCallButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.Call != null)
            {
                this.Call.StartCyvotraCall.Execute(null);
            }
        }

        private void OnStartPhoneCallButtonMobileClick(object sender, RoutedEventArgs e)
        {
            this.StartPhoneCall(this.Call == null ? null : this.Call.MobileNumber);
        }

        private void OnStartPhoneCallButtonHomeClick(object sender, RoutedEventArgs e)
        {
            this.StartPhoneCall(this.Call == null ? null : this.Call.HomeNumber);
        }

        private void OnStartPhoneCallButtonOfficeClick(object sender, RoutedEventArgs e)
        {
            this.StartPhoneCall(this.Call == null ? null : this.Call.OfficeNumber);
        }

        private void StartPhoneCall(string number)
        {
            if (this.Call != null && !string.IsNullOrEmpty(number))
            {
                this.Call.StartPhoneCall.Execute(number);
            }
        }
    }
}
