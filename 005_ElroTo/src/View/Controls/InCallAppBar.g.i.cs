namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class InCallAppBar : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Primitives.ToggleButton InCallMuteButton;
        
        internal System.Windows.Controls.Primitives.ToggleButton InCallSpeakerButton;
        
        internal System.Windows.Controls.Primitives.ToggleButton InCallDialPadButton;
        
        internal System.Windows.Controls.Primitives.ToggleButton InCallVideoSettingsButton;
        
        internal System.Windows.Controls.Button EndCallButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/InCallAppBar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.InCallMuteButton = ((System.Windows.Controls.Primitives.ToggleButton)(this.FindName("InCallMuteButton")));
            this.InCallSpeakerButton = ((System.Windows.Controls.Primitives.ToggleButton)(this.FindName("InCallSpeakerButton")));
            this.InCallDialPadButton = ((System.Windows.Controls.Primitives.ToggleButton)(this.FindName("InCallDialPadButton")));
            this.InCallVideoSettingsButton = ((System.Windows.Controls.Primitives.ToggleButton)(this.FindName("InCallVideoSettingsButton")));
            this.EndCallButton = ((System.Windows.Controls.Button)(this.FindName("EndCallButton")));
        }
    }
}
