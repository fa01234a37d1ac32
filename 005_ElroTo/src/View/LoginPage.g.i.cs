namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    /// <summary>
    /// Used to represent the page of login.
    /// </summary>
    public partial class LoginPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Media.Animation.Storyboard ControlsFadeAnimation;
        
        internal System.Windows.Controls.StackPanel ContainerPanel;
        
        internal System.Windows.Controls.Image Logo;
        
        internal System.Windows.Controls.StackPanel AllControls;
        
        internal System.Windows.Controls.StackPanel ProgressBarStackPanel;
        
        internal Microsoft.Phone.Controls.PerformanceProgressBar loginProgressBar;
        
        internal System.Windows.Controls.Grid InputFieldGrid;
        
        internal System.Windows.Controls.StackPanel UsernameStackPanel;
        
        internal System.Windows.Controls.TextBlock UsernameTextBlock;
        
        internal System.Windows.Controls.TextBox UsernameTextBox;
        
        internal System.Windows.Controls.StackPanel PasswordStackPanel;
        
        internal System.Windows.Controls.TextBlock PasswordTextBlock;
        
        internal System.Windows.Controls.PasswordBox PasswordBox;
        
        internal System.Windows.Controls.Button SignInButton;
        
        internal System.Windows.Controls.HyperlinkButton ProblemsSigningInButton;
        
        internal System.Windows.Controls.Button CreateAccountButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/LoginPage.xaml", System.UriKind.Relative));
            this.ControlsFadeAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ControlsFadeAnimation")));
            this.ContainerPanel = ((System.Windows.Controls.StackPanel)(this.FindName("ContainerPanel")));
            this.Logo = ((System.Windows.Controls.Image)(this.FindName("Logo")));
            this.AllControls = ((System.Windows.Controls.StackPanel)(this.FindName("AllControls")));
            this.ProgressBarStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("ProgressBarStackPanel")));
            this.loginProgressBar = ((Microsoft.Phone.Controls.PerformanceProgressBar)(this.FindName("loginProgressBar")));
            this.InputFieldGrid = ((System.Windows.Controls.Grid)(this.FindName("InputFieldGrid")));
            this.UsernameStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("UsernameStackPanel")));
            this.UsernameTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("UsernameTextBlock")));
            this.UsernameTextBox = ((System.Windows.Controls.TextBox)(this.FindName("UsernameTextBox")));
            this.PasswordStackPanel = ((System.Windows.Controls.StackPanel)(this.FindName("PasswordStackPanel")));
            this.PasswordTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("PasswordTextBlock")));
            this.PasswordBox = ((System.Windows.Controls.PasswordBox)(this.FindName("PasswordBox")));
            this.SignInButton = ((System.Windows.Controls.Button)(this.FindName("SignInButton")));
            this.ProblemsSigningInButton = ((System.Windows.Controls.HyperlinkButton)(this.FindName("ProblemsSigningInButton")));
            this.CreateAccountButton = ((System.Windows.Controls.Button)(this.FindName("CreateAccountButton")));
        }
    }
}
