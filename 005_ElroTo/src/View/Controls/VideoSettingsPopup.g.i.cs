namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class VideoSettingsPopup : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.StackPanel ButtonsPanel;
        
        internal System.Windows.Controls.Button SwitchCameraButton;
        
        internal System.Windows.Controls.Button ToggleOutgoingVideoButton;
        
        internal System.Windows.Controls.Button CloseButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/VideoSettingsPopup.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ButtonsPanel = ((System.Windows.Controls.StackPanel)(this.FindName("ButtonsPanel")));
            this.SwitchCameraButton = ((System.Windows.Controls.Button)(this.FindName("SwitchCameraButton")));
            this.ToggleOutgoingVideoButton = ((System.Windows.Controls.Button)(this.FindName("ToggleOutgoingVideoButton")));
            this.CloseButton = ((System.Windows.Controls.Button)(this.FindName("CloseButton")));
        }
    }
}
