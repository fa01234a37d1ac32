namespace Cyvotra.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class CountryFlagSelector : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Button SelectedCountryButton;
        
        internal System.Windows.Controls.ListBox CountryList;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/Controls/CountryFlagSelector.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.SelectedCountryButton = ((System.Windows.Controls.Button)(this.FindName("SelectedCountryButton")));
            this.CountryList = ((System.Windows.Controls.ListBox)(this.FindName("CountryList")));
        }
    }
}
