namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class AudioCallGrid : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.StackPanel ButtonsPanel;
        
        internal System.Windows.Controls.Button StartCyvotraCallButton;
        
        internal System.Windows.Controls.Button StartPhoneCallButtonMobile;
        
        internal System.Windows.Controls.Button StartPhoneCallButtonHome;
        
        internal System.Windows.Controls.Button StartPhoneCallButtonOffice;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/AudioCallGrid.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ButtonsPanel = ((System.Windows.Controls.StackPanel)(this.FindName("ButtonsPanel")));
            this.StartCyvotraCallButton = ((System.Windows.Controls.Button)(this.FindName("StartCyvotraCallButton")));
            this.StartPhoneCallButtonMobile = ((System.Windows.Controls.Button)(this.FindName("StartPhoneCallButtonMobile")));
            this.StartPhoneCallButtonHome = ((System.Windows.Controls.Button)(this.FindName("StartPhoneCallButtonHome")));
            this.StartPhoneCallButtonOffice = ((System.Windows.Controls.Button)(this.FindName("StartPhoneCallButtonOffice")));
        }
    }
}
