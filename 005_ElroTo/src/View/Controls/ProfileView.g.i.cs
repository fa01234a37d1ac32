namespace Cyvotra.View {
    using Microsoft.Phone.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class ProfileView : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.VisualStateGroup ProfileOrientationStates;
        
        internal System.Windows.VisualState ProfilePortraitState;
        
        internal System.Windows.VisualState ProfileLandscapeState;
        
        internal System.Windows.Controls.ScrollViewer ProfileScrollViewer;
        
        internal System.Windows.Controls.StackPanel ProfileItemsContainer;
        
        internal System.Windows.Controls.Image ProfileAvatarImage;
        
        internal System.Windows.Controls.TextBlock ProfileRealName;
        
        internal System.Windows.Controls.TextBlock ProfileCyvotraName;
        
        internal System.Windows.Controls.TextBlock ProfileAvailability;
        
        internal System.Windows.Controls.TextBlock ProfileMoodMessage;
        
        internal System.Windows.Controls.TextBlock ProfileLocation;
        
        internal System.Windows.Controls.TextBlock ProfilePhoneNumber;
        
        internal System.Windows.Controls.TextBlock ProfileAboutMe;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/ElroTo;component/View/Controls/ProfileView.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.ProfileOrientationStates = ((System.Windows.VisualStateGroup)(this.FindName("ProfileOrientationStates")));
            this.ProfilePortraitState = ((System.Windows.VisualState)(this.FindName("ProfilePortraitState")));
            this.ProfileLandscapeState = ((System.Windows.VisualState)(this.FindName("ProfileLandscapeState")));
            this.ProfileScrollViewer = ((System.Windows.Controls.ScrollViewer)(this.FindName("ProfileScrollViewer")));
            this.ProfileItemsContainer = ((System.Windows.Controls.StackPanel)(this.FindName("ProfileItemsContainer")));
            this.ProfileAvatarImage = ((System.Windows.Controls.Image)(this.FindName("ProfileAvatarImage")));
            this.ProfileRealName = ((System.Windows.Controls.TextBlock)(this.FindName("ProfileRealName")));
            this.ProfileCyvotraName = ((System.Windows.Controls.TextBlock)(this.FindName("ProfileCyvotraName")));
            this.ProfileAvailability = ((System.Windows.Controls.TextBlock)(this.FindName("ProfileAvailability")));
            this.ProfileMoodMessage = ((System.Windows.Controls.TextBlock)(this.FindName("ProfileMoodMessage")));
            this.ProfileLocation = ((System.Windows.Controls.TextBlock)(this.FindName("ProfileLocation")));
            this.ProfilePhoneNumber = ((System.Windows.Controls.TextBlock)(this.FindName("ProfilePhoneNumber")));
            this.ProfileAboutMe = ((System.Windows.Controls.TextBlock)(this.FindName("ProfileAboutMe")));
        }
    }
}
