namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class SettingsPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Microsoft.Phone.Controls.Pivot Pivot;
        
        internal Microsoft.Phone.Controls.ToggleSwitch AutomaticSignInToggleSwitch;
        
        internal System.Windows.Controls.TextBlock VersionTextBlock;
        
        internal System.Windows.Controls.TextBlock HelpTextBlock;
        
        internal System.Windows.Controls.HyperlinkButton SupportHyperlinkButton;
        
        internal System.Windows.Controls.Button SendFeedbackButton;
        
        internal System.Windows.Controls.TextBlock AttributionsButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/SettingsPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.Pivot = ((Microsoft.Phone.Controls.Pivot)(this.FindName("Pivot")));
            this.AutomaticSignInToggleSwitch = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("AutomaticSignInToggleSwitch")));
            this.VersionTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("VersionTextBlock")));
            this.HelpTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("HelpTextBlock")));
            this.SupportHyperlinkButton = ((System.Windows.Controls.HyperlinkButton)(this.FindName("SupportHyperlinkButton")));
            this.SendFeedbackButton = ((System.Windows.Controls.Button)(this.FindName("SendFeedbackButton")));
            this.AttributionsButton = ((System.Windows.Controls.TextBlock)(this.FindName("AttributionsButton")));
        }
    }
}
