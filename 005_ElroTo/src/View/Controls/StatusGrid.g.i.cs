namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class StatusGrid : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock UserName;
        
        internal System.Windows.Controls.TextBlock Availability;
        
        internal System.Windows.Controls.ContentControl NotificationBadgeContainer;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/StatusGrid.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.UserName = ((System.Windows.Controls.TextBlock)(this.FindName("UserName")));
            this.Availability = ((System.Windows.Controls.TextBlock)(this.FindName("Availability")));
            this.NotificationBadgeContainer = ((System.Windows.Controls.ContentControl)(this.FindName("NotificationBadgeContainer")));
        }
    }
}
