namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class CyvotraOutContactPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock HeaderTextBlock;
        
        internal System.Windows.Controls.TextBox NameTextBox;
        
        internal Cyvotra.Controls.CountryFlagSelector CountryFlagSelector;
        
        internal System.Windows.Controls.TextBox NumberTextBox;
        
        internal System.Windows.Controls.ListBox PhoneTypeListBox;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/CyvotraOutContactPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.HeaderTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("HeaderTextBlock")));
            this.NameTextBox = ((System.Windows.Controls.TextBox)(this.FindName("NameTextBox")));
            this.CountryFlagSelector = ((Cyvotra.Controls.CountryFlagSelector)(this.FindName("CountryFlagSelector")));
            this.NumberTextBox = ((System.Windows.Controls.TextBox)(this.FindName("NumberTextBox")));
            this.PhoneTypeListBox = ((System.Windows.Controls.ListBox)(this.FindName("PhoneTypeListBox")));
        }
    }
}
