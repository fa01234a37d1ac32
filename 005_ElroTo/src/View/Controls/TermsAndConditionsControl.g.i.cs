namespace Cyvotra.View.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class TermsAndConditionsControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock TitleTextBlock;
        
        internal System.Windows.Controls.ScrollViewer TermsScrollViewer;
        
        internal System.Windows.Controls.TextBlock TermsTextBlock;
        
        internal System.Windows.Controls.Button Accept_button;
        
        internal System.Windows.Controls.Button Reject_button;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/TermsAndConditionsControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitleTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("TitleTextBlock")));
            this.TermsScrollViewer = ((System.Windows.Controls.ScrollViewer)(this.FindName("TermsScrollViewer")));
            this.TermsTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("TermsTextBlock")));
            this.Accept_button = ((System.Windows.Controls.Button)(this.FindName("Accept_button")));
            this.Reject_button = ((System.Windows.Controls.Button)(this.FindName("Reject_button")));
        }
    }
}
