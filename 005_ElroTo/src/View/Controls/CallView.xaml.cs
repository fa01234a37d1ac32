namespace Cyvotra.View
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The content of the conversation page's call pivot: the name and state of the call (<see cref="Controls.AudioControl"/>)
    /// and the toast of the messages that arrive during the call (<see cref="Controls.ToastControl"/>).
    /// </summary>
    public partial class CallView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CallView"/> class.
        /// </summary>
        public CallView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Goes to one of the view's states (<see cref="PortraitState"/>, <see cref="LandscapeState"/>, <see cref="InFullscreenState"/>).
        /// </summary>
        /// <param name="stateName">The name of the state.</param>
        public void GoToState(string stateName)
        {
            VisualStateManager.GoToState(this, stateName, false);
        }
    }
}
