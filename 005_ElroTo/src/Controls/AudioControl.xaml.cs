namespace Cyvotra.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Shows whom the call is with and what the call is doing (calling, ringing, its duration), in portrait or landscape.
    /// </summary>
    public partial class AudioControl : UserControl
    {
        private bool landscape;

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioControl"/> class.
        /// </summary>
        public AudioControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the name of the other end of the call.
        /// </summary>
        public string TargetName
        {
            // A plain property over the text block, not a dependency property, so it cannot be the
            // target of a binding.
            get { return this.TargetNameTextBlock.Text; }
            set { this.TargetNameTextBlock.Text = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page is in landscape.
        /// </summary>
        public bool Landscape
        {
            get
            {
                return this.landscape;
            }

            set
            {
                this.landscape = value;
                // Switches the visual state without transitions. Setting the same value again
                // still calls GoToState.
                VisualStateManager.GoToState(this, value ? this.LandscapeState.Name : this.PortraitState.Name, false);
            }
        }
    }
}
