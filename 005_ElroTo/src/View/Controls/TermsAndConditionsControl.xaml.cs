namespace Cyvotra.View.Controls
{
    /// <summary>
    /// Shows the terms of use on the splash page, with the buttons to accept or decline them
    /// (the splash page handles their clicks).
    /// </summary>
    public partial class TermsAndConditionsControl
    {
        /// <summary>
        /// Initializes a new instance of the TermsAndConditionsControl class.
        /// </summary>
        public TermsAndConditionsControl()
        {
            this.InitializeComponent();
        }
    }
}
