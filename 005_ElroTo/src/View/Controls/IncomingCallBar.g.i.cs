namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class IncomingCallBar : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Button AnswerCallButton;
        
        internal System.Windows.Controls.Button AnswerVideoCallButton;
        
        internal System.Windows.Controls.Button RejectCallButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/IncomingCallBar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.AnswerCallButton = ((System.Windows.Controls.Button)(this.FindName("AnswerCallButton")));
            this.AnswerVideoCallButton = ((System.Windows.Controls.Button)(this.FindName("AnswerVideoCallButton")));
            this.RejectCallButton = ((System.Windows.Controls.Button)(this.FindName("RejectCallButton")));
        }
    }
}
