namespace Cyvotra.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class AudioControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup OrientationStates;
        
        internal System.Windows.VisualState PortraitState;
        
        internal System.Windows.VisualState LandscapeState;
        
        internal System.Windows.Controls.StackPanel TargetPanel;
        
        internal System.Windows.Controls.TextBlock TargetNameTextBlock;
        
        internal System.Windows.Controls.TextBlock CallStatusTextBlock;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/Controls/AudioControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.OrientationStates = ((System.Windows.VisualStateGroup)(this.FindName("OrientationStates")));
            this.PortraitState = ((System.Windows.VisualState)(this.FindName("PortraitState")));
            this.LandscapeState = ((System.Windows.VisualState)(this.FindName("LandscapeState")));
            this.TargetPanel = ((System.Windows.Controls.StackPanel)(this.FindName("TargetPanel")));
            this.TargetNameTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("TargetNameTextBlock")));
            this.CallStatusTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("CallStatusTextBlock")));
        }
    }
}
