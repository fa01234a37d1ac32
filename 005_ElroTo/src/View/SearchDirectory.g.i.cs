namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class SearchDirectory : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBox searchTextBox;
        
        internal System.Windows.Controls.ProgressBar searchProgressBar;
        
        internal System.Windows.Controls.TextBlock NoResultsTextBlock;
        
        internal System.Windows.Controls.ListBox ResultsListBox;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/SearchDirectory.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.searchTextBox = ((System.Windows.Controls.TextBox)(this.FindName("searchTextBox")));
            this.searchProgressBar = ((System.Windows.Controls.ProgressBar)(this.FindName("searchProgressBar")));
            this.NoResultsTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("NoResultsTextBlock")));
            this.ResultsListBox = ((System.Windows.Controls.ListBox)(this.FindName("ResultsListBox")));
        }
    }
}
