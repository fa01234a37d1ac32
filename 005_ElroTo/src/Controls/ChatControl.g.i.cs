namespace Cyvotra.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class ChatControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup OrientationStates;
        
        internal System.Windows.VisualState PortraitState;
        
        internal System.Windows.VisualState LandscapeState;
        
        internal System.Windows.Controls.Button LoadMoreButton;
        
        internal System.Windows.Controls.ListBox MessagesListBox;
        
        internal System.Windows.Controls.Grid EmoteiconPicker;
        
        internal System.Windows.Controls.Grid InputGrid;
        
        internal System.Windows.Controls.Button EmoteiconButton;
        
        internal System.Windows.Controls.TextBlock HintTextBlock;
        
        internal System.Windows.Controls.TextBox MessageTextBox;
        
        internal System.Windows.Controls.Button SendButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/Controls/ChatControl.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.OrientationStates = ((System.Windows.VisualStateGroup)(this.FindName("OrientationStates")));
            this.PortraitState = ((System.Windows.VisualState)(this.FindName("PortraitState")));
            this.LandscapeState = ((System.Windows.VisualState)(this.FindName("LandscapeState")));
            this.LoadMoreButton = ((System.Windows.Controls.Button)(this.FindName("LoadMoreButton")));
            this.MessagesListBox = ((System.Windows.Controls.ListBox)(this.FindName("MessagesListBox")));
            this.EmoteiconPicker = ((System.Windows.Controls.Grid)(this.FindName("EmoteiconPicker")));
            this.InputGrid = ((System.Windows.Controls.Grid)(this.FindName("InputGrid")));
            this.EmoteiconButton = ((System.Windows.Controls.Button)(this.FindName("EmoteiconButton")));
            this.HintTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("HintTextBlock")));
            this.MessageTextBox = ((System.Windows.Controls.TextBox)(this.FindName("MessageTextBox")));
            this.SendButton = ((System.Windows.Controls.Button)(this.FindName("SendButton")));
        }
    }
}
