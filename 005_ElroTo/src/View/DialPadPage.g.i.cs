namespace Cyvotra {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class DialPadPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Cyvotra.Controls.CountryFlagSelector countryFlagSelector;
        
        internal System.Windows.Controls.TextBlock countryCodeBox;
        
        internal System.Windows.Controls.TextBox numberBox;
        
        internal System.Windows.Controls.Primitives.RepeatButton BackspaceButton;
        
        internal System.Windows.Controls.Grid DialpadGrid;
        
        internal Cyvotra.Controls.CyvotraButton Button1;
        
        internal Cyvotra.Controls.CyvotraButton Button2;
        
        internal Cyvotra.Controls.CyvotraButton Button3;
        
        internal Cyvotra.Controls.CyvotraButton Button4;
        
        internal Cyvotra.Controls.CyvotraButton Button5;
        
        internal Cyvotra.Controls.CyvotraButton Button6;
        
        internal Cyvotra.Controls.CyvotraButton Button7;
        
        internal Cyvotra.Controls.CyvotraButton Button8;
        
        internal Cyvotra.Controls.CyvotraButton Button9;
        
        internal Cyvotra.Controls.CyvotraButton ButtonStar;
        
        internal Cyvotra.Controls.CyvotraButton Button0;
        
        internal Cyvotra.Controls.CyvotraButton ButtonHash;
        
        internal System.Windows.Controls.Grid DialpadAppBar;
        
        internal System.Windows.Controls.Button CallButton;
        
        internal System.Windows.Controls.Button SaveButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/DialPadPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.countryFlagSelector = ((Cyvotra.Controls.CountryFlagSelector)(this.FindName("countryFlagSelector")));
            this.countryCodeBox = ((System.Windows.Controls.TextBlock)(this.FindName("countryCodeBox")));
            this.numberBox = ((System.Windows.Controls.TextBox)(this.FindName("numberBox")));
            this.BackspaceButton = ((System.Windows.Controls.Primitives.RepeatButton)(this.FindName("BackspaceButton")));
            this.DialpadGrid = ((System.Windows.Controls.Grid)(this.FindName("DialpadGrid")));
            this.Button1 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button1")));
            this.Button2 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button2")));
            this.Button3 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button3")));
            this.Button4 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button4")));
            this.Button5 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button5")));
            this.Button6 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button6")));
            this.Button7 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button7")));
            this.Button8 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button8")));
            this.Button9 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button9")));
            this.ButtonStar = ((Cyvotra.Controls.CyvotraButton)(this.FindName("ButtonStar")));
            this.Button0 = ((Cyvotra.Controls.CyvotraButton)(this.FindName("Button0")));
            this.ButtonHash = ((Cyvotra.Controls.CyvotraButton)(this.FindName("ButtonHash")));
            this.DialpadAppBar = ((System.Windows.Controls.Grid)(this.FindName("DialpadAppBar")));
            this.CallButton = ((System.Windows.Controls.Button)(this.FindName("CallButton")));
            this.SaveButton = ((System.Windows.Controls.Button)(this.FindName("SaveButton")));
        }
    }
}
