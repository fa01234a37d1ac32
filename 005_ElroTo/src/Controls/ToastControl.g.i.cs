namespace Cyvotra.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class ToastControl : System.Windows.Controls.UserControl {
        
        internal System.Windows.Media.Animation.Storyboard AnimateOn;
        
        internal System.Windows.Media.Animation.Storyboard AnimateOff;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Cyvotra.Controls.ChatBubble ChatBubble;
        
        internal Cyvotra.Controls.MultiplyingTextBlock ToastTextBox;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/Controls/ToastControl.xaml", System.UriKind.Relative));
            this.AnimateOn = ((System.Windows.Media.Animation.Storyboard)(this.FindName("AnimateOn")));
            this.AnimateOff = ((System.Windows.Media.Animation.Storyboard)(this.FindName("AnimateOff")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ChatBubble = ((Cyvotra.Controls.ChatBubble)(this.FindName("ChatBubble")));
            this.ToastTextBox = ((Cyvotra.Controls.MultiplyingTextBlock)(this.FindName("ToastTextBox")));
        }
    }
}
