namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class CallView : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup ToastStates;
        
        internal System.Windows.VisualState PortraitState;
        
        internal System.Windows.VisualState LandscapeState;
        
        internal System.Windows.VisualState InFullscreenState;
        
        internal Cyvotra.Controls.AudioControl AudioControl;
        
        internal Cyvotra.Controls.ToastControl ToastControl;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/CallView.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ToastStates = ((System.Windows.VisualStateGroup)(this.FindName("ToastStates")));
            this.PortraitState = ((System.Windows.VisualState)(this.FindName("PortraitState")));
            this.LandscapeState = ((System.Windows.VisualState)(this.FindName("LandscapeState")));
            this.InFullscreenState = ((System.Windows.VisualState)(this.FindName("InFullscreenState")));
            this.AudioControl = ((Cyvotra.Controls.AudioControl)(this.FindName("AudioControl")));
            this.ToastControl = ((Cyvotra.Controls.ToastControl)(this.FindName("ToastControl")));
        }
    }
}
