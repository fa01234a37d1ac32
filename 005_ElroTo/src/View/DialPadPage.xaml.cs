/*
 * Code-behind for a dial pad page where the user types a phone number, hears a DTMF tone per key,
 * and then calls the number or saves it as a contact. Every edit path (key press, hold on zero,
 * delete, text change, country change) ends in UpdateApplicationBar. That method enables Call and
 * Save only when the country code plus the number passes SkyLibUtils.IsValidPstnNumber. The number
 * box is saved through TombstoneHelper when the page is left and restored on return, and on a
 * fresh visit a query-string value can prefill it. The isLoadingPage flag blocks the back key
 * until the Loaded event has fired.
 */
namespace Cyvotra
{
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Microsoft.Phone.Tasks;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using Cyvotra.Common;
    using Cyvotra.Controls;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.ViewModels;

    public partial class DialPadPage : PhoneApplicationPage
    {
        // Flags to make sure page is ready when user navigate to pages which are not 
        // allowed on loading page.
        private bool isLoadingPage;
        /// <summary>
        /// Taken from App.ViewModelLocator on every navigation to this page and set as the page's
        /// DataContext.
        /// </summary>
        private AccountViewModel accountViewModel;

        public DialPadPage()
        {
            InitializeComponent();
            // Loaded fires once the controls exist. Clearing the flag here re-enables the back
            // key, and the button state is refreshed against the initial text.
            this.Loaded += (sender, e) =>
            {
                this.isLoadingPage = false;
                this.UpdateApplicationBar();
            };
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            // State is cleared first so that only the number box saved below is carried over.
            // Otherwise a stale entry would make OnNavigatedTo restore state on the next visit.
            this.State.Clear();
            this.countryFlagSelector.IsFlagSelectorOpen = false;
            if (TombstoneHelper.ShouldTombstone(this, e))
            {
                TombstoneHelper.SaveState(this, this.numberBox);
            }

            // Stops any tone started by a key press so that it does not keep playing after the
            // page is left.
            EffectHelper.StopDtmfTone();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A back navigation sets the flag false, so the back key is not blocked. For every
            // other mode it stays true until Loaded clears it.
            this.isLoadingPage = e.NavigationMode != NavigationMode.Back;
            base.OnNavigatedTo(e);

            string prepopulateNumber;
            // Saved tombstone state takes precedence over the query string, so a restored page
            // shows what the user had typed rather than the original prefill.
            if (this.State.Count > 0)
            {
                TombstoneHelper.RestoreState(this, this.numberBox);
            }
            else if (NavigationContext.QueryString.TryGetValue(LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_NUMBER,
                out prepopulateNumber))
            {
                this.numberBox.Text = prepopulateNumber;
            }

            this.accountViewModel = App.ViewModelLocator.AccountViewModel;
            this.DataContext = this.accountViewModel;
        }

        private void OnCountryFlagSelectorChanged(object sender, EventArgs e)
        {
            this.UpdateApplicationBar();
        }

        private void OnNumberBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            this.UpdateApplicationBar();
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // While the page is loading, every back press is cancelled so the user cannot leave
            // before the page is ready.
            if (this.isLoadingPage)
            {
                e.Cancel = true;
                return;
            }

            // When the flag selector is open, the back key closes it instead of leaving the page.
            // Otherwise the default back navigation goes ahead.
            if (this.countryFlagSelector.IsFlagSelectorOpen)
            {
                this.countryFlagSelector.IsFlagSelectorOpen = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Each key handler fires on ManipulationStarted, so the character and the tone come at
        /// touch-down. The button's Tag holds the DtmfTone name that PressDialPadButton parses.
        /// </summary>
        private void B1_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('1', ((Button)sender).Tag.ToString());
        }

        /// <summary>
        /// This shared release handler ends the tone that began at touch-down.
        /// </summary>
        private void Button_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            EffectHelper.StopDtmfTone();
        }

        private void B2_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('2', ((Button)sender).Tag.ToString());
        }

        private void B3_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('3', ((Button)sender).Tag.ToString());
        }

        private void B4_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('4', ((Button)sender).Tag.ToString());
        }

        private void B5_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('5', ((Button)sender).Tag.ToString());
        }

        private void B6_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('6', ((Button)sender).Tag.ToString());
        }

        private void B7_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('7', ((Button)sender).Tag.ToString());
        }

        private void B8_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('8', ((Button)sender).Tag.ToString());
        }

        private void B9_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('9', ((Button)sender).Tag.ToString());
        }

        private void BStar_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('*', ((Button)sender).Tag.ToString());
        }

        private void BHash_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('#', ((Button)sender).Tag.ToString());
        }

        private void B0_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            this.PressDialPadButton('0', ((Button)sender).Tag.ToString());
        }

        /// <summary>
        /// Holding zero replaces the '0' that ManipulationStarted already appended with '+'. For
        /// example, "44" becomes "440" on touch and then "44+" on hold, with the caret moved to the
        /// end.
        /// </summary>
        private void B0_Hold(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.numberBox.Text = this.numberBox.Text.Remove(this.numberBox.Text.Length - 1);
            this.numberBox.Text += '+';
            this.numberBox.SelectionStart = this.numberBox.Text.Length;

            this.UpdateApplicationBar();
        }

        /// <summary>
        /// As a RepeatButton handler this runs repeatedly while the button is held, removing one
        /// character from the end each time. An empty box is left unchanged.
        /// </summary>
        private void RepeatButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.numberBox.Text.Length > 0)
            {
                this.numberBox.Text = this.numberBox.Text.Remove(this.numberBox.Text.Length - 1);
                this.numberBox.SelectionStart = this.numberBox.Text.Length;
                this.UpdateApplicationBar();
            }
        }

        /// <summary>
        /// Validates the country code box plus the number and sends emergency numbers to the
        /// phone's own dialer. It then checks network connectivity and navigates to the
        /// conversation view as an outgoing call.
        /// </summary>
        private void OnCallClicked(object sender, RoutedEventArgs e)
        {
            string validatedNumber;
            // From here on, the out value is what gets dialled or passed on, not the raw
            // concatenated text.
            var isValidPstnNumber = SkyLibUtils.IsValidPstnNumber(
                string.Format("{0}{1}", this.countryCodeBox.Text, this.numberBox.Text),
                out validatedNumber);

            if (!isValidPstnNumber)
            {
                MessageBox.Show(LocalizedStrings.CallFailedForInvalidPhoneNumber);
                return;
            }

            var contactType = App.ViewModelLocator.GetContactType(validatedNumber);

            // Emergency numbers skip the app's calling path and go to PhoneCallTask. BeginInvoke
            // queues Show on the dispatcher so it runs after this click handler returns.
            if (contactType == ComSkyLib.Contact.TYPE.EMERGENCY_PSTN)
            {
                this.Dispatcher.BeginInvoke(delegate
                {
                    new PhoneCallTask { PhoneNumber = validatedNumber }.Show();
                });
                return;
            }
            
            // Create a calling view model to test internet connectivity
            string diallingNumber = string.Format("{0}{1}", this.countryFlagSelector.SelectedCountry.DiallingPrefix.ToString(), this.numberBox.Text);
            // Built from the selected country's dialling prefix plus the raw number. Only its
            // IsNetworkConnected flag is read here.
            var callViewModel = App.ViewModelLocator.CallViewModelFactory.CreateViewModel(diallingNumber, false);

            if (!callViewModel.IsNetworkConnected)
            {
                MessageBox.Show(LocalizedStrings.CallFailedForNoNetwork);
                return;
            }

            // The conversation page receives the validated number as its id, along with the
            // outgoing-call marker.
            var parameters = new Dictionary<string, string>
            {
                { LocationStrings.PARAMETER_ID, validatedNumber },
                { LocationStrings.PARAMETER_CALL, LocationStrings.PARAMETER_OUTGOING_CALL }
            };

            NavigationHelper.Navigate(LocationStrings.VIEW_CONVERSATION, parameters);
        }

        /// <summary>
        /// Validates the same way as OnCallClicked, then opens the contact view prefilled with the
        /// selected prefix, the raw number and the country code, with the add-contact flag set to
        /// "true".
        /// </summary>
        private void OnSaveClicked(object sender, RoutedEventArgs e)
        {
            string validatedNumber;
            var isValidPstnNumber = SkyLibUtils.IsValidPstnNumber(
                string.Format("{0}{1}", this.countryCodeBox.Text, this.numberBox.Text),
                out validatedNumber);

            if (!isValidPstnNumber)
            {
                MessageBox.Show(LocalizedStrings.CallFailedForInvalidPhoneNumber);
                return;
            }

            var parameters = new Dictionary<string, string>
            {
                { LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_DIALPREFIX, this.countryFlagSelector.SelectedCountry.DiallingPrefix.ToString() },
                { LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_NUMBER, this.numberBox.Text },
                { LocationStrings.PARAMETER_SKYPEOUT_PREPOPULATE_COUNTRY, this.countryFlagSelector.SelectedCountry.CountryCode },
                { LocationStrings.PARAMETER_SKYPEOUT_ADDCONTACT, "true" }
            };

            NavigationHelper.Navigate(LocationStrings.VIEW_SKYPEOUTCONTACT, parameters);
        }

        /// <summary>
        /// Appends the key's character and moves the caret to the end so further input follows it.
        /// It then plays the DtmfTone whose member name matches dtmfSignature, ignoring case;
        /// Enum.Parse throws if the Tag holds no such name.
        /// </summary>
        private void PressDialPadButton(char character, string dtmfSignature)
        {
            this.numberBox.Text += character;
            this.numberBox.SelectionStart = this.numberBox.Text.Length;

            EffectHelper.PlayDtmfTone((DtmfTone)Enum.Parse(typeof(DtmfTone), dtmfSignature, true));
            this.UpdateApplicationBar();
        }

        /// <summary>
        /// Builds the same country code plus number string that the call and save handlers
        /// validate, so the buttons follow that check after every edit.
        /// </summary>
        private void UpdateApplicationBar()
        {
            var phoneString = string.Format("{0}{1}", this.countryCodeBox.Text, this.numberBox.Text);

            this.CallButton.IsEnabled = SkyLibUtils.IsValidPstnNumber(phoneString);
            this.SaveButton.IsEnabled = SkyLibUtils.IsValidPstnNumber(phoneString);
        }
    }
}
