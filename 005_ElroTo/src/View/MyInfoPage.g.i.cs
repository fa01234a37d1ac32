namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class MyInfoPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Media.Animation.Storyboard ProfileFadeInStoryBoard;
        
        internal System.Windows.Media.Animation.Storyboard ProfileFadeOutStoryBoard;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup AvatarStates;
        
        internal System.Windows.VisualState CustomAvatarState;
        
        internal System.Windows.VisualState DefaultAvatarState;
        
        internal System.Windows.VisualStateGroup LandscapeWithAppBarStates;
        
        internal System.Windows.VisualState NoLandscape;
        
        internal System.Windows.VisualState LandscapeRight;
        
        internal System.Windows.VisualState LandscapeLeft;
        
        internal System.Windows.VisualStateGroup OrientationStates;
        
        internal System.Windows.VisualState PortraitState;
        
        internal System.Windows.VisualState LandscapeState;
        
        internal System.Windows.Controls.Grid ProfileImage;
        
        internal System.Windows.Controls.Image ProfileAvatar;
        
        internal System.Windows.Shapes.Rectangle ProfileOverlay;
        
        internal System.Windows.Controls.Image IllustrationImage;
        
        internal Microsoft.Phone.Controls.Pivot Pivot;
        
        internal Cyvotra.Controls.CyvotraGrid ProfileTapArea;
        
        internal System.Windows.Controls.ScrollViewer ProfileScrollViewer;
        
        internal System.Windows.Controls.StackPanel ProfileItemsContainer;
        
        internal System.Windows.Controls.TextBlock FullNameTextBlock;
        
        internal System.Windows.Controls.TextBlock MoodMessageTextBlock;
        
        internal System.Windows.Controls.TextBlock CyvotraNameTextBlock;
        
        internal System.Windows.Controls.Grid AccountTapArea;
        
        internal System.Windows.Controls.ScrollViewer AccountScrollViewer;
        
        internal System.Windows.Controls.StackPanel AccountItemsContainer;
        
        internal System.Windows.Controls.Grid CreditSlab;
        
        internal System.Windows.Controls.TextBlock CreditText;
        
        internal System.Windows.Controls.Grid OnlineNumberSlab;
        
        internal System.Windows.Controls.TextBlock onlineNumberHeadingText;
        
        internal System.Windows.Controls.TextBlock OnlineNumberText;
        
        internal System.Windows.Controls.Grid CallForwardingSlab;
        
        internal System.Windows.Controls.TextBlock callForwardingHeadingText;
        
        internal System.Windows.Controls.TextBlock CallForwardingText;
        
        internal System.Windows.Controls.Grid VoiceMailSlab;
        
        internal System.Windows.Controls.TextBlock VoicemailText;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/MyInfoPage.xaml", System.UriKind.Relative));
            this.ProfileFadeInStoryBoard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ProfileFadeInStoryBoard")));
            this.ProfileFadeOutStoryBoard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ProfileFadeOutStoryBoard")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.AvatarStates = ((System.Windows.VisualStateGroup)(this.FindName("AvatarStates")));
            this.CustomAvatarState = ((System.Windows.VisualState)(this.FindName("CustomAvatarState")));
            this.DefaultAvatarState = ((System.Windows.VisualState)(this.FindName("DefaultAvatarState")));
            this.LandscapeWithAppBarStates = ((System.Windows.VisualStateGroup)(this.FindName("LandscapeWithAppBarStates")));
            this.NoLandscape = ((System.Windows.VisualState)(this.FindName("NoLandscape")));
            this.LandscapeRight = ((System.Windows.VisualState)(this.FindName("LandscapeRight")));
            this.LandscapeLeft = ((System.Windows.VisualState)(this.FindName("LandscapeLeft")));
            this.OrientationStates = ((System.Windows.VisualStateGroup)(this.FindName("OrientationStates")));
            this.PortraitState = ((System.Windows.VisualState)(this.FindName("PortraitState")));
            this.LandscapeState = ((System.Windows.VisualState)(this.FindName("LandscapeState")));
            this.ProfileImage = ((System.Windows.Controls.Grid)(this.FindName("ProfileImage")));
            this.ProfileAvatar = ((System.Windows.Controls.Image)(this.FindName("ProfileAvatar")));
            this.ProfileOverlay = ((System.Windows.Shapes.Rectangle)(this.FindName("ProfileOverlay")));
            this.IllustrationImage = ((System.Windows.Controls.Image)(this.FindName("IllustrationImage")));
            this.Pivot = ((Microsoft.Phone.Controls.Pivot)(this.FindName("Pivot")));
            this.ProfileTapArea = ((Cyvotra.Controls.CyvotraGrid)(this.FindName("ProfileTapArea")));
            this.ProfileScrollViewer = ((System.Windows.Controls.ScrollViewer)(this.FindName("ProfileScrollViewer")));
            this.ProfileItemsContainer = ((System.Windows.Controls.StackPanel)(this.FindName("ProfileItemsContainer")));
            this.FullNameTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("FullNameTextBlock")));
            this.MoodMessageTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("MoodMessageTextBlock")));
            this.CyvotraNameTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("CyvotraNameTextBlock")));
            this.AccountTapArea = ((System.Windows.Controls.Grid)(this.FindName("AccountTapArea")));
            this.AccountScrollViewer = ((System.Windows.Controls.ScrollViewer)(this.FindName("AccountScrollViewer")));
            this.AccountItemsContainer = ((System.Windows.Controls.StackPanel)(this.FindName("AccountItemsContainer")));
            this.CreditSlab = ((System.Windows.Controls.Grid)(this.FindName("CreditSlab")));
            this.CreditText = ((System.Windows.Controls.TextBlock)(this.FindName("CreditText")));
            this.OnlineNumberSlab = ((System.Windows.Controls.Grid)(this.FindName("OnlineNumberSlab")));
            this.onlineNumberHeadingText = ((System.Windows.Controls.TextBlock)(this.FindName("onlineNumberHeadingText")));
            this.OnlineNumberText = ((System.Windows.Controls.TextBlock)(this.FindName("OnlineNumberText")));
            this.CallForwardingSlab = ((System.Windows.Controls.Grid)(this.FindName("CallForwardingSlab")));
            this.callForwardingHeadingText = ((System.Windows.Controls.TextBlock)(this.FindName("callForwardingHeadingText")));
            this.CallForwardingText = ((System.Windows.Controls.TextBlock)(this.FindName("CallForwardingText")));
            this.VoiceMailSlab = ((System.Windows.Controls.Grid)(this.FindName("VoiceMailSlab")));
            this.VoicemailText = ((System.Windows.Controls.TextBlock)(this.FindName("VoicemailText")));
            this.NotificationBadgeContainer = ((System.Windows.Controls.ContentControl)(this.FindName("NotificationBadgeContainer")));
        }
    }
}
