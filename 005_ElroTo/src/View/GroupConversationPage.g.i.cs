namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class GroupConversationPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup LandscapeWithAppBarStates;
        
        internal System.Windows.VisualState NoLandscape;
        
        internal System.Windows.VisualState LandscapeRight;
        
        internal System.Windows.VisualState LandscapeLeft;
        
        internal System.Windows.VisualStateGroup OrientationStates;
        
        internal System.Windows.VisualState PortraitState;
        
        internal System.Windows.VisualState LandscapeState;
        
        internal System.Windows.Controls.Grid VisualsRoot;
        
        internal System.Windows.Controls.Grid StatusGrid;
        
        internal System.Windows.Controls.TextBlock GroupNameTextBlock;
        
        internal System.Windows.Controls.ContentControl NotificationBadgeContainer;
        
        internal Cyvotra.Controls.CollapsiblePivot ConversationPivot;
        
        internal Microsoft.Phone.Controls.PivotItem MessagesPivot;
        
        internal Cyvotra.View.ChatView ChatView;
        
        internal Microsoft.Phone.Controls.PivotItem ParticipantPivotItem;
        
        internal System.Windows.Controls.ListBox ParticipantListBox;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/GroupConversationPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.LandscapeWithAppBarStates = ((System.Windows.VisualStateGroup)(this.FindName("LandscapeWithAppBarStates")));
            this.NoLandscape = ((System.Windows.VisualState)(this.FindName("NoLandscape")));
            this.LandscapeRight = ((System.Windows.VisualState)(this.FindName("LandscapeRight")));
            this.LandscapeLeft = ((System.Windows.VisualState)(this.FindName("LandscapeLeft")));
            this.OrientationStates = ((System.Windows.VisualStateGroup)(this.FindName("OrientationStates")));
            this.PortraitState = ((System.Windows.VisualState)(this.FindName("PortraitState")));
            this.LandscapeState = ((System.Windows.VisualState)(this.FindName("LandscapeState")));
            this.VisualsRoot = ((System.Windows.Controls.Grid)(this.FindName("VisualsRoot")));
            this.StatusGrid = ((System.Windows.Controls.Grid)(this.FindName("StatusGrid")));
            this.GroupNameTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("GroupNameTextBlock")));
            this.NotificationBadgeContainer = ((System.Windows.Controls.ContentControl)(this.FindName("NotificationBadgeContainer")));
            this.ConversationPivot = ((Cyvotra.Controls.CollapsiblePivot)(this.FindName("ConversationPivot")));
            this.MessagesPivot = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("MessagesPivot")));
            this.ChatView = ((Cyvotra.View.ChatView)(this.FindName("ChatView")));
            this.ParticipantPivotItem = ((Microsoft.Phone.Controls.PivotItem)(this.FindName("ParticipantPivotItem")));
            this.ParticipantListBox = ((System.Windows.Controls.ListBox)(this.FindName("ParticipantListBox")));
        }
    }
}
