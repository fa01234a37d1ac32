using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Cyvotra.Common;
using Cyvotra.Controls;
using Cyvotra.Resources;
using Cyvotra.ViewModels;
using PHOTO_CONSTANTS = Cyvotra.Common.Constants;

namespace Cyvotra.View
{
    public partial class MyInfoPageEdit : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        private bool isLoadingPage;
        private bool isNewPictureSelected;
        private PhotoChooserTask selectphoto;
        private ElroTolicationBarIconButton cancelButton;

        /// <summary>
        /// Provides access to the save button
        /// </summary>
        internal ElroTolicationBarIconButton SaveButton { get; private set; }

        /// <summary>
        /// Class constructor.
        /// </summary>
        public MyInfoPageEdit()
        {
            InitializeComponent();
            Loaded += (sender, e) => isLoadingPage = false;
        }

        /// <summary>
        /// Called when this page is navigated to.
        /// </summary>
        /// <param name="e">The navigation parameter.</param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            isLoadingPage = (e.NavigationMode != NavigationMode.New);

            base.OnNavigatedTo(e);

            if (DataContext == null ||
                !DataContext.Equals(App.ViewModelLocator.AccountViewModel))
            {
                DataContext = App.ViewModelLocator.AccountViewModel;
            }

            this.CreateApplicationBar();

            if (this.State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, MoodMessageTextBox);
            }
            else
            {
                MoodMessageTextBox.Text = this.AccountViewModel.MoodMessage;
            }
        }

        /// <summary>
        /// Called when this page is no longer the active page.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);            

            this.State.Clear();
            
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, MoodMessageTextBox);
            }
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            if (isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        private AccountViewModel AccountViewModel
        {
            get
            {
                return this.DataContext as AccountViewModel;
            }
        }

        /// <summary>
        /// Instantiates and configures the application bar for this page.
        /// </summary>
        private void CreateApplicationBar()
        {
            this.ApplicationBar.Buttons.Clear();
            this.SaveButton = new ElroTolicationBarIconButton
                                  {
                                      IconUri = new Uri("/Images/btn_accept.png", UriKind.Relative),
                                      Text = LocalizedStrings.ApplicationBarButton_Save
                                  };
            this.SaveButton.Click += this.Save_Click;
            this.ApplicationBar.Buttons.Add(this.SaveButton);

            this.cancelButton = new ElroTolicationBarIconButton
                                    {
                                        IconUri = new Uri("/Images/btn_reject.png", UriKind.Relative),
                                        Text = LocalizedStrings.ApplicationBarButton_Cancel
                                    };
            this.cancelButton.Click += this.Cancel_Click;
            this.ApplicationBar.Buttons.Add(this.cancelButton);
        }

        #region Event handlers

        /// <summary>
        /// Handles the Click event of the cancel button.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Handles the Click event of the save button.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Save_Click(object sender, EventArgs e)
        {
            if (this.isNewPictureSelected)
            {
                this.AccountViewModel.SetProfilePicture(this.ProfileImage.Source);
                this.isNewPictureSelected = false;
            }

            this.AccountViewModel.MoodMessage = this.MoodMessageTextBox.Text;

            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Handles event that occurs when photo has been selected.
        /// </summary>
        /// <param name="sender">The source.</param>
        /// <param name="e">The <see cref="PhotoResult"/> instance containing the event data.</param>
        private void SelectphotoCompleted(object sender, PhotoResult e)
        {
            if (e.TaskResult == TaskResult.OK)
            {
                ProfileImage.Source = new BitmapImage(new Uri(e.OriginalFileName)) { CreateOptions = BitmapCreateOptions.None };
                this.isNewPictureSelected = true;
            }
            else if (e.Error != null)
            {
                MessageBox.Show(LocalizedStrings.PictureLibraryUnavailable, String.Empty, MessageBoxButton.OK);
            }

            this.selectphoto = null;
        }

#if SILVERLIGHT
        /// <summary>
        /// Makes sure that the application bar has the correct opacity. This is necessary because the system tray can force the app bar opacity back to opaque
        /// </summary>
        /// <param name="sender">The application bar.</param>
        /// <param name="e">Parameters indicating if the app bar is minimized.</param>
        private void OnApplicationBarStateChanged(object sender, Microsoft.Phone.Shell.ApplicationBarStateChangedEventArgs e)
        {
            PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
        }
#endif

        /// <summary>
        /// Event handler for the pictureImage tap event.  Used to launch the PhotoChooserTask.
        /// </summary>
        /// <param name="sender">This parameter is not used.</param>
        /// <param name="e">This parameter is not used.</param>
        private void ProfileImage_Tap(object sender, GestureEventArgs e)
        {
            if (this.selectphoto != null)
            {
                return;
            }

            this.selectphoto = new PhotoChooserTask
                                   {
                                       ShowCamera = true,
                                       PixelHeight = PHOTO_CONSTANTS.PhotoChooserFrameSize,
                                       PixelWidth = PHOTO_CONSTANTS.PhotoChooserFrameSize
                                   };
            this.selectphoto.Completed += this.SelectphotoCompleted;
            try
            {
                this.selectphoto.Show();
            }
            catch (InvalidOperationException)
            {
            }
        }
        
        /// <summary>
        /// Sets the app bar opacity to make it visible that the focus is in the text box
        /// </summary>
        /// <param name="sender">The object that was the source of the event.</param>
        /// <param name="e">Event data for the event.</param>
        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            this.ApplicationBar.Opacity = GlobalStrings.FullOpacityForApplicationBar;
        }

        /// <summary>
        /// Sets the app bar to its standard opacity
        /// </summary>
        /// <param name="sender">The object that was the source of the event.</param>
        /// <param name="e">Event data for the event.</param>
        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            this.ApplicationBar.Opacity = GlobalStrings.ThreeFourthsOpacityForApplicationBar;
        }

#endregion
    }
}
