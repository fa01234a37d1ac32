namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class ConversationPage : Cyvotra.Controls.VideoPhoneApplicationPage {
        
        internal System.Windows.Media.Animation.Storyboard CallBackgroundVisibilityStoryBoard;
        
        internal System.Windows.Media.Animation.Storyboard CallBackgroundReverseVisibilityStoryBoard;
        
        internal System.Windows.Media.Animation.Storyboard ProfileFadeInStoryBoard;
        
        internal System.Windows.Media.Animation.Storyboard ProfileFadeOutStoryBoard;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup LandscapeWithNativeAppBarStates;
        
        internal System.Windows.VisualState NoNativeAppBarInLandscape;
        
        internal System.Windows.VisualState NativeAppBarLandscapeRightState;
        
        internal System.Windows.VisualState NativeAppBarLandscapeLeftState;
        
        internal System.Windows.VisualStateGroup OrientationStates;
        
        internal System.Windows.VisualState PortraitState;
        
        internal System.Windows.VisualState LandscapeState;
        
        internal System.Windows.VisualState InCallLandscapeStateRight;
        
        internal System.Windows.VisualState InCallLandscapeStateLeft;
        
        internal System.Windows.VisualState InCallLandscapeState;
        
        internal System.Windows.VisualStateGroup PictureInPictureStates;
        
        internal System.Windows.VisualState PictureInPictureCollapsedState;
        
        internal System.Windows.VisualState PictureInPictureHiddenState;
        
        internal System.Windows.VisualState PictureInPictureSmallLandscapeState;
        
        internal System.Windows.VisualState PictureInPictureSmallPortraitConnectingState;
        
        internal System.Windows.VisualState PictureInPictureSmallPortraitConnectedState;
        
        internal System.Windows.VisualState PictureInPictureFullScreenLandscapeState;
        
        internal System.Windows.VisualState PictureInPictureFullScreenPortraitState;
        
        internal System.Windows.VisualStateGroup AvatarStates;
        
        internal System.Windows.VisualState CustomAvatarState;
        
        internal System.Windows.VisualState DefaultAvatarState;
        
        internal System.Windows.Controls.Image CallBackground;
        
        internal System.Windows.Shapes.Rectangle PreviewRect;
        
        internal System.Windows.Controls.Image CallWatermark;
        
        internal System.Windows.Controls.Grid VisualsRoot;
        
        internal System.Windows.Controls.Grid ProfileImage;
        
        internal System.Windows.Controls.Image ProfileAvatar;
        
        internal System.Windows.Shapes.Rectangle ProfileOverlay;
        
        internal System.Windows.Controls.Image IllustrationImage;
        
        internal System.Windows.Controls.Grid ConversationPivotContainer;
        
        internal Cyvotra.View.ConversationCollapsiblePivot ConversationPivot;
        
        internal Cyvotra.View.StatusGrid StatusGrid;
        
        internal Cyvotra.View.AudioCallGrid AudioCallGrid;
        
        internal Cyvotra.View.InCallAppBar InCallAppBar;
        
        internal System.Windows.Controls.Button InCallFullScreenMuteButton;
        
        internal Cyvotra.View.IncomingCallBar IncomingCallBar;
        
        internal Cyvotra.View.VideoSettingsPopup VideoSettingsPopup;
        
        internal Cyvotra.Controls.DialPad DialPad;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/ConversationPage.xaml", System.UriKind.Relative));
            this.CallBackgroundVisibilityStoryBoard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("CallBackgroundVisibilityStoryBoard")));
            this.CallBackgroundReverseVisibilityStoryBoard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("CallBackgroundReverseVisibilityStoryBoard")));
            this.ProfileFadeInStoryBoard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ProfileFadeInStoryBoard")));
            this.ProfileFadeOutStoryBoard = ((System.Windows.Media.Animation.Storyboard)(this.FindName("ProfileFadeOutStoryBoard")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.LandscapeWithNativeAppBarStates = ((System.Windows.VisualStateGroup)(this.FindName("LandscapeWithNativeAppBarStates")));
            this.NoNativeAppBarInLandscape = ((System.Windows.VisualState)(this.FindName("NoNativeAppBarInLandscape")));
            this.NativeAppBarLandscapeRightState = ((System.Windows.VisualState)(this.FindName("NativeAppBarLandscapeRightState")));
            this.NativeAppBarLandscapeLeftState = ((System.Windows.VisualState)(this.FindName("NativeAppBarLandscapeLeftState")));
            this.OrientationStates = ((System.Windows.VisualStateGroup)(this.FindName("OrientationStates")));
            this.PortraitState = ((System.Windows.VisualState)(this.FindName("PortraitState")));
            this.LandscapeState = ((System.Windows.VisualState)(this.FindName("LandscapeState")));
            this.InCallLandscapeStateRight = ((System.Windows.VisualState)(this.FindName("InCallLandscapeStateRight")));
            this.InCallLandscapeStateLeft = ((System.Windows.VisualState)(this.FindName("InCallLandscapeStateLeft")));
            this.InCallLandscapeState = ((System.Windows.VisualState)(this.FindName("InCallLandscapeState")));
            this.PictureInPictureStates = ((System.Windows.VisualStateGroup)(this.FindName("PictureInPictureStates")));
            this.PictureInPictureCollapsedState = ((System.Windows.VisualState)(this.FindName("PictureInPictureCollapsedState")));
            this.PictureInPictureHiddenState = ((System.Windows.VisualState)(this.FindName("PictureInPictureHiddenState")));
            this.PictureInPictureSmallLandscapeState = ((System.Windows.VisualState)(this.FindName("PictureInPictureSmallLandscapeState")));
            this.PictureInPictureSmallPortraitConnectingState = ((System.Windows.VisualState)(this.FindName("PictureInPictureSmallPortraitConnectingState")));
            this.PictureInPictureSmallPortraitConnectedState = ((System.Windows.VisualState)(this.FindName("PictureInPictureSmallPortraitConnectedState")));
            this.PictureInPictureFullScreenLandscapeState = ((System.Windows.VisualState)(this.FindName("PictureInPictureFullScreenLandscapeState")));
            this.PictureInPictureFullScreenPortraitState = ((System.Windows.VisualState)(this.FindName("PictureInPictureFullScreenPortraitState")));
            this.AvatarStates = ((System.Windows.VisualStateGroup)(this.FindName("AvatarStates")));
            this.CustomAvatarState = ((System.Windows.VisualState)(this.FindName("CustomAvatarState")));
            this.DefaultAvatarState = ((System.Windows.VisualState)(this.FindName("DefaultAvatarState")));
            this.CallBackground = ((System.Windows.Controls.Image)(this.FindName("CallBackground")));
            this.PreviewRect = ((System.Windows.Shapes.Rectangle)(this.FindName("PreviewRect")));
            this.CallWatermark = ((System.Windows.Controls.Image)(this.FindName("CallWatermark")));
            this.VisualsRoot = ((System.Windows.Controls.Grid)(this.FindName("VisualsRoot")));
            this.ProfileImage = ((System.Windows.Controls.Grid)(this.FindName("ProfileImage")));
            this.ProfileAvatar = ((System.Windows.Controls.Image)(this.FindName("ProfileAvatar")));
            this.ProfileOverlay = ((System.Windows.Shapes.Rectangle)(this.FindName("ProfileOverlay")));
            this.IllustrationImage = ((System.Windows.Controls.Image)(this.FindName("IllustrationImage")));
            this.ConversationPivotContainer = ((System.Windows.Controls.Grid)(this.FindName("ConversationPivotContainer")));
            this.ConversationPivot = ((Cyvotra.View.ConversationCollapsiblePivot)(this.FindName("ConversationPivot")));
            this.StatusGrid = ((Cyvotra.View.StatusGrid)(this.FindName("StatusGrid")));
            this.AudioCallGrid = ((Cyvotra.View.AudioCallGrid)(this.FindName("AudioCallGrid")));
            this.InCallAppBar = ((Cyvotra.View.InCallAppBar)(this.FindName("InCallAppBar")));
            this.InCallFullScreenMuteButton = ((System.Windows.Controls.Button)(this.FindName("InCallFullScreenMuteButton")));
            this.IncomingCallBar = ((Cyvotra.View.IncomingCallBar)(this.FindName("IncomingCallBar")));
            this.VideoSettingsPopup = ((Cyvotra.View.VideoSettingsPopup)(this.FindName("VideoSettingsPopup")));
            this.DialPad = ((Cyvotra.Controls.DialPad)(this.FindName("DialPad")));
        }
    }
}
