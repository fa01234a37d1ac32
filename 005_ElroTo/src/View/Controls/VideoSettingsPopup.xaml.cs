namespace Cyvotra.View
{
    using System.Windows.Controls;
    using Cyvotra.ViewModels;
    using GestureEventArgs = System.Windows.Input.GestureEventArgs;

    /// <summary>
    /// The popup of the video call's settings: switch camera and turn the own video on or off.
    /// Its data context is the page's <see cref="ConversationViewModel"/>, whose commands close it again.
    /// </summary>
    public partial class VideoSettingsPopup : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoSettingsPopup"/> class.
        /// </summary>
        public VideoSettingsPopup()
        {
            this.InitializeComponent();
        }

        private ConversationViewModel ConversationViewModel
        {
            get { return this.DataContext as ConversationViewModel; }
        }

        private void OnSwitchCameraButtonTap(object sender, GestureEventArgs e)
        {
            if (this.ConversationViewModel != null)
            {
                this.ConversationViewModel.SwitchCamera.Execute(e);
            }
        }

        private void OnToggleOutgoingVideoButtonTap(object sender, GestureEventArgs e)
        {
            if (this.ConversationViewModel != null)
            {
                this.ConversationViewModel.ToggleOutgoingVideo.Execute(e);
            }
        }

        private void OnCloseButtonTap(object sender, GestureEventArgs e)
        {
            if (this.ConversationViewModel != null)
            {
                this.ConversationViewModel.HideCallVideoSettingsPopup.Execute(e);
            }
        }
    }
}
