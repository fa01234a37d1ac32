namespace Cyvotra.View
{
    using Cyvotra.Common;
    using Cyvotra.Controls;
    using Cyvotra.Resources;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Page where the user can select contact to send a message to.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed for the code.")]
    public partial class ContactsSelectionPage : PhoneApplicationPage
    {
        /// <summary>
        /// Flag indicating that the page is busy loading.
        /// </summary>
        private bool isLoadingPage;

        /// <summary>
        /// Contact list view model.
        /// </summary>
        private ContactSelectionViewModel contactSelectionViewModel;

        /// <summary>
        /// A boolean flag indicating that the page has been navigated to.
        /// </summary>
        private bool navigatedTo;

        /// <summary>
        /// Id of the one-to-one contact a group conversation is created from.
        /// </summary>
        private string createFromOneToOneContact = string.Empty;

        /// <summary>
        /// Add to existing group conversation to start a new one.
        /// </summary>
        private string addToExistingConversationId = string.Empty;

        /// <summary>
        /// Gets the save application bar button.
        /// </summary>
        /// <value>The save application bar button.</value>
        internal ElroTolicationBarIconButton SaveButton { get; private set; }

        /// <summary>
        /// Gets the cancel application bar button.
        /// </summary>
        /// <value>The cancel application bar button.</value>
        internal ElroTolicationBarIconButton CancelButton { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsSelectionPage"/> class.
        /// </summary>
        public ContactsSelectionPage()
        {
            this.InitializeComponent();

            this.CreateApplicationBar();

            this.OrientationChanged += this.OnOrientationChanged;
            this.Loaded += this.ContactsSelectionPage_Loaded;
        }

        #region Event handlers
        /// <summary>
        /// Event handler for when the user navigated to this page.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Navigation.NavigationEventArgs"/> instance containing the event data.</param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // A back navigation returns to an already-built page, so the back key is not blocked.
            this.isLoadingPage = e.NavigationMode != System.Windows.Navigation.NavigationMode.Back;

            base.OnNavigatedTo(e);
            // Loaded builds the view model only after this, because it reads the navigation query
            // string.
            this.navigatedTo = true;
        }

        /// <summary>
        /// Called when a hardware button is pressed.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (this.isLoadingPage)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The buttons are created in code so their text can come from the localized strings.
        /// </summary>
        private void CreateApplicationBar()
        {
            this.SaveButton = new ElroTolicationBarIconButton
            {
                IconUri = new Uri("/Images/btn_accept.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_AddPeople
            };
            this.SaveButton.Click += this.OnSendMessageToSelectedContactsClick;
            this.ApplicationBar.Buttons.Add(this.SaveButton);

            this.CancelButton = new ElroTolicationBarIconButton
            {
                IconUri = new Uri("/Images/btn_reject.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_Cancel
            };
            this.CancelButton.Click += this.OnCancelClick;
            this.ApplicationBar.Buttons.Add(this.CancelButton);
        }

        // Executes when the page is loaded.
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Excessive complexity needed.")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "We're not concerned with the results of this processing.")]
        private void ContactsSelectionPage_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.isLoadingPage = false;

            if (this.navigatedTo)
            {
                string selectedContactIds;

                if (this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_SELECTED_CONTACT_IDS, out selectedContactIds))
                {
                    // TryGetValue writes null to the field when the key is absent, replacing the
                    // string.Empty default; later checks use IsNullOrEmpty for that reason.
                    this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID, out this.createFromOneToOneContact);
                    this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID, out this.addToExistingConversationId);
                    // Empty entries are dropped: "a,,b," becomes ["a", "b"].
                    var selectedContactIdList = selectedContactIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    // Adding other contacts is allowed only when the group starts from a
                    // one-to-one contact.
                    bool allowAddingOtherContact = !string.IsNullOrEmpty(this.createFromOneToOneContact);
                    this.contactSelectionViewModel = App.ViewModelLocator.ContactSelectionViewModelFactory.CreateViewModel(ContactListType.All, selectedContactIdList, true, allowAddingOtherContact);
                }
                else
                {
                    this.contactSelectionViewModel = App.ViewModelLocator.ContactSelectionViewModelFactory.CreateViewModel(ContactListType.All);
                }

                // The DataContext is only replaced when it differs, so an equal view model does
                // not trigger rebinding.
                if ((this.DataContext == null) || (!this.DataContext.Equals(this.contactSelectionViewModel)))
                {
                    this.DataContext = this.contactSelectionViewModel;
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only single use of the code.")]
        private void OnSendMessageToSelectedContactsClick(object sender, EventArgs e)
        {
            var selectedIds = this.contactSelectionViewModel.GetSelectedIds();
            // With nothing selected the button does nothing and the page stays open.
            if (selectedIds == null || selectedIds.Count == 0)
            {
                // OK, we aren't going to do anything.
                return;
            }

            // Adding to an existing conversation takes priority, even when only one contact is
            // selected.
            if (!string.IsNullOrEmpty(this.addToExistingConversationId))
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add(LocationStrings.PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID, this.addToExistingConversationId);
                // Ids are joined back with commas, the same format this page splits when it reads
                // them.
                parameters.Add(LocationStrings.PARAMETER_ADD_PARTICIPANTS, string.Join(",", selectedIds));                
                NavigationHelper.Navigate(LocationStrings.VIEW_GROUP_CONVERSATION, parameters);
            }
            else if (selectedIds.Count == 1)
            {
                // Start a 1-1 conversation with the selected contact.
                NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, LocationStrings.PARAMETER_ID, selectedIds[0]);
            }
            else
            {
                // Start a group conversation with the selected contacts.
                var parameters = new Dictionary<string, string>();

                // This branch runs only with two or more selected ids. The originating contact
                // travels in its own parameter and is taken out of the new participant list: with
                // a, b and c selected and origin a, the page gets origin a and new participants b
                // and c.
                if (!string.IsNullOrEmpty(this.createFromOneToOneContact))
                {
                    parameters.Add(LocationStrings.PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID, this.createFromOneToOneContact);
                    // The removal changes the list returned by GetSelectedIds.
                    selectedIds.Remove(this.createFromOneToOneContact);
                }

                parameters.Add(LocationStrings.PARAMETER_NEW_CONVERSATION, string.Join(",", selectedIds));
                NavigationHelper.Navigate(LocationStrings.VIEW_GROUP_CONVERSATION, parameters);
            }
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }

        private void OnOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            RotateTransition rotateTransition = new RotateTransition();
            PhoneApplicationPage toPage = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            ITransition transition = rotateTransition.GetTransition(toPage);
            transition.Completed += delegate { transition.Stop(); };
            // The transition is stopped once it completes.
            transition.Begin();

            // In landscape, 72 pixels stay clear on one side: the left for LandscapeRight, the
            // right for other landscape values. Portrait removes the margin.
            if (this.Orientation == PageOrientation.Landscape || this.Orientation == PageOrientation.LandscapeLeft || this.Orientation == PageOrientation.LandscapeRight)
            {
                // Landscape orientation
                this.Margin = (this.Orientation == PageOrientation.LandscapeRight) ? new Thickness(72, 0, 0, 0) : new Thickness(0, 0, 72, 0);
            }
            else
            {
                // Portrait orientation
                this.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Called when [app bar state changed.]
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Microsoft.Phone.Shell.ApplicationBarStateChangedEventArgs" /> instance containing the event data.</param>
        private void OnApplicationBarStateChanged(object sender, ApplicationBarStateChangedEventArgs e)
        {
            // If the sender is not an ApplicationBar, null is passed on.
            PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
        }
        #endregion
    }
}
