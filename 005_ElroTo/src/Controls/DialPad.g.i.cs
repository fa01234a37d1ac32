namespace Cyvotra.Controls {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class DialPad : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock DialedDigitsTextBlock;
        
        internal System.Windows.Controls.Button DialPadButton1;
        
        internal System.Windows.Controls.Button DialPadButton2;
        
        internal System.Windows.Controls.Button DialPadButton3;
        
        internal System.Windows.Controls.Button DialPadButton4;
        
        internal System.Windows.Controls.Button DialPadButton5;
        
        internal System.Windows.Controls.Button DialPadButton6;
        
        internal System.Windows.Controls.Button DialPadButton7;
        
        internal System.Windows.Controls.Button DialPadButton8;
        
        internal System.Windows.Controls.Button DialPadButton9;
        
        internal System.Windows.Controls.Button DialPadButtonStar;
        
        internal System.Windows.Controls.Button DialPadButton0;
        
        internal System.Windows.Controls.Button DialPadButtonPound;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/Controls/DialPad.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.DialedDigitsTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("DialedDigitsTextBlock")));
            this.DialPadButton1 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton1")));
            this.DialPadButton2 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton2")));
            this.DialPadButton3 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton3")));
            this.DialPadButton4 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton4")));
            this.DialPadButton5 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton5")));
            this.DialPadButton6 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton6")));
            this.DialPadButton7 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton7")));
            this.DialPadButton8 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton8")));
            this.DialPadButton9 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton9")));
            this.DialPadButtonStar = ((System.Windows.Controls.Button)(this.FindName("DialPadButtonStar")));
            this.DialPadButton0 = ((System.Windows.Controls.Button)(this.FindName("DialPadButton0")));
            this.DialPadButtonPound = ((System.Windows.Controls.Button)(this.FindName("DialPadButtonPound")));
        }
    }
}
