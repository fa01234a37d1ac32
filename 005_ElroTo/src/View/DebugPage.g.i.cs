namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class DebugPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.Controls.Button DeleteLog;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableAutoAnswerAudioCall;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableAutoAnswerVideoCall;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableRedraw;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableCacheVis;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableFPS;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableSkyLibLogs;
        
        internal Microsoft.Phone.Controls.ToggleSwitch EnableAudioApiRecordings;
        
        internal System.Windows.Controls.TextBlock lblUsername;
        
        internal System.Windows.Controls.TextBox txtUsername;
        
        internal System.Windows.Controls.TextBlock lblPassword;
        
        internal System.Windows.Controls.PasswordBox txtPassword;
        
        internal System.Windows.Controls.TextBlock lblList;
        
        internal Microsoft.Phone.Controls.MultiselectList lstSkyLibLogs;
        
        internal System.Windows.Controls.TextBlock textBlock1;
        
        internal System.Windows.Controls.Button btnUpload;
        
        internal System.Windows.Controls.Button btnUploadAll;
        
        internal System.Windows.Controls.Button btnDelete;
        
        internal System.Windows.Controls.Button btnDeleteAll;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/DebugPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.DeleteLog = ((System.Windows.Controls.Button)(this.FindName("DeleteLog")));
            this.EnableAutoAnswerAudioCall = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableAutoAnswerAudioCall")));
            this.EnableAutoAnswerVideoCall = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableAutoAnswerVideoCall")));
            this.EnableRedraw = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableRedraw")));
            this.EnableCacheVis = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableCacheVis")));
            this.EnableFPS = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableFPS")));
            this.EnableSkyLibLogs = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableSkyLibLogs")));
            this.EnableAudioApiRecordings = ((Microsoft.Phone.Controls.ToggleSwitch)(this.FindName("EnableAudioApiRecordings")));
            this.lblUsername = ((System.Windows.Controls.TextBlock)(this.FindName("lblUsername")));
            this.txtUsername = ((System.Windows.Controls.TextBox)(this.FindName("txtUsername")));
            this.lblPassword = ((System.Windows.Controls.TextBlock)(this.FindName("lblPassword")));
            this.txtPassword = ((System.Windows.Controls.PasswordBox)(this.FindName("txtPassword")));
            this.lblList = ((System.Windows.Controls.TextBlock)(this.FindName("lblList")));
            this.lstSkyLibLogs = ((Microsoft.Phone.Controls.MultiselectList)(this.FindName("lstSkyLibLogs")));
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(this.FindName("textBlock1")));
            this.btnUpload = ((System.Windows.Controls.Button)(this.FindName("btnUpload")));
            this.btnUploadAll = ((System.Windows.Controls.Button)(this.FindName("btnUploadAll")));
            this.btnDelete = ((System.Windows.Controls.Button)(this.FindName("btnDelete")));
            this.btnDeleteAll = ((System.Windows.Controls.Button)(this.FindName("btnDeleteAll")));
        }
    }
}
