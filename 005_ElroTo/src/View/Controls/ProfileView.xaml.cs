namespace Cyvotra.View
{
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// The contact's profile on the profile pivot of the conversation page; shows the conversation's
    /// ProfileViewModel.
    /// </summary>
    public partial class ProfileView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileView"/> class.
        /// </summary>
        public ProfileView()
        {
            this.InitializeComponent();
            this.SetBinding(DataContextProperty, new Binding("ProfileViewModel"));
        }
    }
}
