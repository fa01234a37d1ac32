namespace Cyvotra.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class ContactsListView : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Button FilterButton;
        
        internal System.Windows.Controls.Button GroupViewButton;
        
        internal System.Windows.Controls.TextBlock EmptyMessageTextBlock;
        
        internal System.Windows.Controls.ListBox ContactsListBox;
        
        internal System.Windows.Controls.ListBox GroupViewListBox;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/ContactsListView.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.FilterButton = ((System.Windows.Controls.Button)(this.FindName("FilterButton")));
            this.GroupViewButton = ((System.Windows.Controls.Button)(this.FindName("GroupViewButton")));
            this.EmptyMessageTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("EmptyMessageTextBlock")));
            this.ContactsListBox = ((System.Windows.Controls.ListBox)(this.FindName("ContactsListBox")));
            this.GroupViewListBox = ((System.Windows.Controls.ListBox)(this.FindName("GroupViewListBox")));
        }
    }
}
