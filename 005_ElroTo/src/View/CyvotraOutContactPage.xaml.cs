/*
 * Adds or edits a phone-number contact. On arrival the page reads the contact id and an add flag
 * from the query string and picks create or edit mode; each mode installs a fresh view model from
 * the factory. A dialpad hand-off can prefill the form, or switch to edit mode if the number
 * already exists. The app bar is then rebuilt, and any tombstoned field values are restored. Every
 * keystroke, focus loss or country change re-runs CanSave to enable Save. Saving adds or updates
 * through the view model and opens the conversation for the returned id.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Cyvotra.ViewModels;
using System.Windows.Input;
using Cyvotra.Common;
using Cyvotra.Resources;
using Cyvotra.Controls;
using Microsoft.Phone.Shell;
using System.Text.RegularExpressions;
using Cyvotra.Services.Model;
using System.Collections.Generic;

namespace Cyvotra.View
{
    public partial class CyvotraOutContactPage : PhoneApplicationPage
    {
        /// <summary>
        /// Created anew in CreateApplicationBar; the handlers that set its IsEnabled rely on that
        /// having run first.
        /// </summary>
        private ApplicationBarIconButton saveButton;
        private ApplicationBarIconButton cancelButton;
        /// <summary>
        /// Comes from the query string and may be null in create mode; it is replaced by the full
        /// "+prefix+number" when a dialpad number matches an existing contact.
        /// </summary>
        private String contactId;
        /// <summary>
        /// Decides whether SaveButtonClicked calls AddNewContact or UpdateContact.
        /// </summary>
        private Boolean isAddingContact;

        public CyvotraOutContactPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until SetCreateMode or SetEditMode assigns DataContext, so every use of it must
        /// come after one of them.
        /// </summary>
        private CyvotraOutContactViewModel ViewModel
        {
            get { return DataContext as CyvotraOutContactViewModel; }
        }

        #region Override NavigationService methods

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            String addParam = String.Empty;

            // Get the type of contact being saved
            this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_ID, out this.contactId);
            this.NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_SKYPEOUT_ADDCONTACT, out addParam);
            // Only the exact lowercase string "true" selects create mode; "True" or a missing
            // parameter gives edit mode.
            this.isAddingContact = (addParam != null) && addParam.Equals("true");

            // The mode must be set before the prepopulation block below, because that block reads
            // ViewModel.
            if (this.isAddingContact) 
            {
                this.SetCreateMode();
            }
            else
            {
                this.SetEditMode();
            }

            // User has navigated in from somewhere, rather than resuming from tombstone state
            if (State.Count == 0)
            {
                // If we're initiating a call to a number from the dialpad, we'll have a query param
                String number = String.Empty;
                String qpFirstFourDialPad = String.Empty;
                String country = String.Empty;
                // All three parameters must be present; if any one is missing, prepopulation is
                // skipped entirely.
                if ((NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_DIALPREFIX, out qpFirstFourDialPad)) &&
                    (NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_NUMBER, out number)) &&
                    (NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_COUNTRY, out country)))
                {
                    uint dialPrefix = 0;

                    // The prefix must parse as an unsigned integer. For example, "44" with
                    // "2071234567" gives "+442071234567". A prefix such as "+44" fails to parse
                    // and nothing is prefilled.
                    if (uint.TryParse(qpFirstFourDialPad, out dialPrefix))
                    {
                        string parsedPhone = "+" + qpFirstFourDialPad + number;
                        // A known number switches the page to edit mode; SetEditMode replaces
                        // DataContext with that contact's view model.
                        if (ViewModel.IsExistingNumber(parsedPhone))
                        {
                            contactId = parsedPhone;
                            this.isAddingContact = false;
                            SetEditMode();
                        }
                        else
                        {
                            ViewModel.Prepopulate(dialPrefix, number, country);
                        }
                    }
                }
            }
            PageExtensions.RemoveBackEntryIfNavigatedFrom(this, LocationStrings.VIEW_DIALPAD);

            // Need to do this in case we tombstoned
            if (this.ViewModel.SelectedCountry != null)
            {
                this.CountryFlagSelector.SelectedCountry = this.ViewModel.SelectedCountry;
            }

            // Built before the tombstone restore, since the restore step below sets
            // saveButton.IsEnabled.
            CreateApplicationBar();

            // Will only get called if we were tombstoned
            if (State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, NameTextBox);
                TombstoneHelper.RestoreState(this, NumberTextBox);
                this.ViewModel.SelectedPhoneType = (int)(TombstoneHelper.RestoreState(this, "PhoneType"));
                this.ViewModel.SelectedCountry = (CountryInfo)(TombstoneHelper.RestoreState(this, "CountryCode"));
                this.CountryFlagSelector.SelectedCountry = this.ViewModel.SelectedCountry;
                // Re-evaluated because the restored text changes CanSave's answer after the button
                // was created.
                this.saveButton.IsEnabled = this.CanSave();
            }
        }

        protected override void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);

            // Always clear the 'tombstone' state when navigating away
            this.State.Clear();

            // Closed so the page never comes back with the selector list still open.
            CountryFlagSelector.IsFlagSelectorOpen = false;

            // If we need to tombstone, get state from controls and store it
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, NameTextBox);
                TombstoneHelper.SaveState(this, NumberTextBox);
                TombstoneHelper.SaveState(this, "PhoneType", this.ViewModel.SelectedPhoneType);
                TombstoneHelper.SaveState(this, "CountryCode", this.ViewModel.SelectedCountry);
            }
        }

        #endregion

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // While the selector is open, Back only closes it and cancels navigation. The app bar
            // is shown again because OnFlagSelectorChanged hid it.
            if (CountryFlagSelector.IsFlagSelectorOpen)
            {
                CountryFlagSelector.IsFlagSelectorOpen = false;
                this.ApplicationBar.IsVisible = true;
                e.Cancel = true;
            }
        }

        #region Header Setup

        /// <summary>
        /// With a contactId, the factory's id overload is used, so a new contact can start from a
        /// known id.
        /// </summary>
        private void SetCreateMode()
        {
            // The contactId is an optional parameter
            this.DataContext = this.contactId == null ? 
                App.ViewModelLocator.CyvotraOutContactViewModelFactory.CreateViewModel() : 
                App.ViewModelLocator.CyvotraOutContactViewModelFactory.CreateViewModel(this.contactId);

            this.HeaderTextBlock.Text = LocalizedStrings.AddNumberPageTitle.ToUpper();
        }

        private void SetEditMode()
        {
            this.DataContext = App.ViewModelLocator.CyvotraOutContactViewModelFactory.CreateViewModel(this.contactId);
            this.HeaderTextBlock.Text = LocalizedStrings.EditNumberPageTitle.ToUpper();
        }

        #endregion

        #region Event Handlers

        void OnFlagSelectorChanged(object sender, EventArgs e)
        {
            // Take the focus off the Country Code box
            this.CountryFlagSelector.Focus();
            // Copies the chosen country into the view model before CanSave, because CanSave
            // classifies FullPhoneNumber.
            this.ViewModel.SelectedCountry = this.CountryFlagSelector.SelectedCountry;
            this.saveButton.IsEnabled = this.CanSave();

            // Hide the application bar, otherwise we still see it when the flag selector list is closed
            this.ApplicationBar.IsVisible = !this.CountryFlagSelector.IsFlagSelectorOpen;
        }

        private void SaveButtonClicked(object sender, EventArgs e)
        {
            // Ensure application bar opacity is correct, as we may have tapped it while it was inactive.
            this.ApplicationBar.Opacity = GlobalStrings.ThreeFourthsOpacityForApplicationBar;

            // Force these text boxes to set their bindings in the ViewModel.
            NumberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            NameTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            // Checked after the bindings are pushed, so the view model and the text boxes agree.
            if (CanSave())
            {
                // Save the info
                string contactIdentity = this.isAddingContact ? this.ViewModel.AddNewContact() : this.ViewModel.UpdateContact(this.contactId);

                // The conversation page receives whichever id AddNewContact or UpdateContact
                // returned.
                Dictionary<string, string> qp = new Dictionary<string, string>
                {
                    {LocationStrings.PARAMETER_ID, contactIdentity }
                };
                // Moves focus to the page and off the text boxes before navigating away.
                Focus();

                NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, qp);
            }
            else
            {
                // The button was pressed while saving was invalid, so it is disabled until the
                // next re-check.
                this.saveButton.IsEnabled = false;
            }
        }

        private void CancelButtonClicked(object sender, EventArgs e)
        {
            // GoBack is queued on the dispatcher so it runs after the click handler has returned.
            this.Dispatcher.BeginInvoke(() =>
            {
                this.NavigationService.GoBack();
            });
        }

        private void CreateApplicationBar()
        {
            // Existing buttons are removed first, so repeated OnNavigatedTo calls do not add
            // duplicate Save and Cancel buttons.
            this.ApplicationBar.Buttons.Clear();
            this.ApplicationBar.IsVisible = true;

            // The enabled state is computed from whatever text the boxes hold at creation time.
            this.saveButton = new ApplicationBarIconButton()
            {
                IconUri = new Uri("/Images/btn_accept.png", UriKind.Relative),
                IsEnabled = CanSave(),
                Text = LocalizedStrings.ApplicationBarButton_Save
            };
            this.saveButton.Click += new EventHandler(this.SaveButtonClicked);

            this.cancelButton = new ApplicationBarIconButton()
            {
                IconUri = new Uri("/Images/btn_reject.png", UriKind.Relative),
                Text = LocalizedStrings.ApplicationBarButton_Cancel
            };
            this.cancelButton.Click += new EventHandler(this.CancelButtonClicked);

            this.ApplicationBar.Buttons.Add(this.saveButton);
            this.ApplicationBar.Buttons.Add(this.cancelButton);
        }

        private void OnApplicationBarStateChanged(object sender, Microsoft.Phone.Shell.ApplicationBarStateChangedEventArgs e)
        {
            // The opacity follows whether the app bar menu is open.
            PageLayoutUtils.SetApplicationBarOpacity(sender as ApplicationBar, e.IsMenuVisible);
        }

        private void TextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            this.ApplicationBar.Opacity = GlobalStrings.FullOpacityForApplicationBar;
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            this.ApplicationBar.Opacity = GlobalStrings.ThreeFourthsOpacityForApplicationBar;
            // Leaving a box is one of the points where Save's state is recomputed.
            this.saveButton.IsEnabled = CanSave();
        }

        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // Pushing both bindings on every key keeps FullPhoneNumber current for the CanSave
            // call below.
            NumberTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            NameTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.saveButton.IsEnabled = CanSave();
        }

        private bool CanSave()
        {
            // Requires a non-blank name and a digits-only number, and the full number must
            // classify as PSTN. For example, "0207 946" fails because of the space, and "+442071"
            // fails because of the plus sign.
            return !String.IsNullOrWhiteSpace(this.NameTextBox.Text) &&
                !String.IsNullOrWhiteSpace(this.NumberTextBox.Text) &&
                !String.IsNullOrEmpty(this.NumberTextBox.Text) &&
                IsNumeric(this.NumberTextBox.Text) &&
                (App.ViewModelLocator.GetContactType(this.ViewModel.FullPhoneNumber) == ComSkyLib.Contact.TYPE.PSTN);
        }

        private bool IsNumeric(String input)
        {
            // Matches one or more ASCII digits only, so an empty string returns false.
            return Regex.IsMatch(input, "^[0-9]+$");
        }

        #endregion
    }
}
