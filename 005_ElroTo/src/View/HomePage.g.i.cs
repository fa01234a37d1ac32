namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class HomePage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Button btnDebug;
        
        internal System.Windows.Controls.Button MeButton;
        
        internal System.Windows.Controls.Image MeAvatar;
        
        internal System.Windows.Controls.TextBlock NetworkStatus;
        
        internal System.Windows.Controls.ContentControl NotificationBadgeContainer;
        
        internal System.Windows.Controls.Grid inCallToast;
        
        internal System.Windows.Controls.TextBlock callerId;
        
        internal System.Windows.Controls.TextBlock callStatus;
        
        internal System.Windows.Controls.TextBlock callDuration;
        
        internal Microsoft.Phone.Controls.Pivot HomePivot;
        
        internal Microsoft.Phone.Controls.PivotItem ContactsPivot;
        
        internal Microsoft.Phone.Controls.PivotItem MessageListPivot;
        
        internal System.Windows.Controls.Grid TypeOfAddGrid;
        
        internal System.Windows.Controls.Button AddDirectory;
        
        internal System.Windows.Controls.Button AddNumber;
        
        internal System.Windows.Controls.Grid FilterGrid;
        
        internal System.Windows.Controls.Button AllFilterButton;
        
        internal System.Windows.Controls.Button AvailableFilterButton;
        
        internal System.Windows.Controls.Button NativeFilterButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/HomePage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.btnDebug = ((System.Windows.Controls.Button)(this.FindName("btnDebug")));
            this.MeButton = ((System.Windows.Controls.Button)(this.FindName("MeButton")));
            this.MeAvatar = ((System.Windows.Controls.Image)(this.FindName("MeAvatar")));
            this.NetworkStatus = ((System.Windows.Controls.TextBlock)(this.FindName("NetworkStatus")));
            this.NotificationBadgeContainer = ((System.Windows.Controls.ContentControl)(this.FindName("NotificationBadgeContainer")));
            this.inCallToast = ((System.Windows.Controls.Grid)(this.FindName("inCallToast")));
            this.callerId = ((System.Windows.Controls.TextBlock)(this.FindName("callerId")));
            this.callStatus = ((System.Windows.Controls.TextBlock)(this.FindName("callStatus")));
            this.callDuration = ((System.Windows.Controls.TextBlock)(this.FindName("callDuration")));
            this.HomePivot = ((Microsoft.Phone.Controls.Pivot)(this.FindName("HomePivot")));
            this.ContactsPivot = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("ContactsPivot")));
            this.MessageListPivot = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("MessageListPivot")));
            this.TypeOfAddGrid = ((System.Windows.Controls.Grid)(this.FindName("TypeOfAddGrid")));
            this.AddDirectory = ((System.Windows.Controls.Button)(this.FindName("AddDirectory")));
            this.AddNumber = ((System.Windows.Controls.Button)(this.FindName("AddNumber")));
            this.FilterGrid = ((System.Windows.Controls.Grid)(this.FindName("FilterGrid")));
            this.AllFilterButton = ((System.Windows.Controls.Button)(this.FindName("AllFilterButton")));
            this.AvailableFilterButton = ((System.Windows.Controls.Button)(this.FindName("AvailableFilterButton")));
            this.NativeFilterButton = ((System.Windows.Controls.Button)(this.FindName("NativeFilterButton")));
        }
    }
}
