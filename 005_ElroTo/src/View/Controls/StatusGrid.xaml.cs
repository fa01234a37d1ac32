namespace Cyvotra.View
{
    using System.Windows.Controls;

    /// <summary>
    /// The status line at the top of the conversation page: the contact's name and availability, and the
    /// container of the notification badge.
    /// </summary>
    public partial class StatusGrid : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusGrid"/> class.
        /// </summary>
        public StatusGrid()
        {
            this.InitializeComponent();
        }
    }
}
