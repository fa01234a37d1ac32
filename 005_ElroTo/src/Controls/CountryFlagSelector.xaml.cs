namespace Cyvotra.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Cyvotra.Common;
    using Cyvotra.Services.Model;
    using Cyvotra.ViewModels;

    /// <summary>
    /// Picks the country of a phone number: shows the selected country and, when opened, the list of the countries
    /// that have a flag (<see cref="CountryFlagHelper"/>) and that the account service knows, with their dialling prefixes.
    /// </summary>
    public partial class CountryFlagSelector : UserControl, INotifyPropertyChanged
    {
        private CountryFlagViewModel countryFlagViewModel;
        private List<CountryInfo> countries;
        private CountryInfo selectedCountry;
        private bool isFlagSelectorOpen;
        private bool isUpdatingList;

        /// <summary>
        /// Initializes a new instance of the <see cref="CountryFlagSelector"/> class.
        /// </summary>
        public CountryFlagSelector()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raised when the user opens the list or picks a country.
        /// </summary>
        public event EventHandler Changed = (sender, e) => { };

        /// <summary>
        /// Raised when the selected country changes (a binding to it by element name follows it).
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

        /// <summary>
        /// Gets or sets a value indicating whether the list of countries is open.
        /// </summary>
        public bool IsFlagSelectorOpen
        {
            get
            {
                return this.isFlagSelectorOpen;
            }

            set
            {
                if (value)
                {
                    this.EnsureCountries();
                }

                this.isFlagSelectorOpen = value;
                this.CountryList.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets or sets the selected country (at first the account's own country).
        /// </summary>
        public CountryInfo SelectedCountry
        {
            get
            {
                if (this.selectedCountry == null)
                {
                    this.EnsureCountries();
                    if (this.countryFlagViewModel != null)
                    {
                        this.ShowSelectedCountry(this.countryFlagViewModel.SelectedCountry);
                    }
                }

                return this.selectedCountry;
            }

            set
            {
                this.ShowSelectedCountry(value);
            }
        }

        private void EnsureCountries()
        {
            if (this.countries != null || DesignerProperties.IsInDesignTool)
            {
                return;
            }

            this.countryFlagViewModel = App.ViewModelLocator.CountryFlagViewModelFactory.CreateViewModel();

            var flags = CountryFlagHelper.CountryFlags;
            this.countries = this.countryFlagViewModel.Countries
                .Where(country => country != null && !string.IsNullOrEmpty(country.CountryCode) && flags.Contains(country.CountryCode.ToUpperInvariant()))
                .OrderBy(country => country.CountryName)
                .ToList();

            this.isUpdatingList = true;
            this.CountryList.ItemsSource = this.countries;
            this.isUpdatingList = false;
        }

        private void ShowSelectedCountry(CountryInfo country)
        {
            this.selectedCountry = country;
            this.SelectedCountryButton.Content = country == null ? string.Empty : string.Format("{0} {1}", country.CountryName, country.FormattedDiallingPrefix);
            this.PropertyChanged(this, new PropertyChangedEventArgs("SelectedCountry"));
        }

        private void OnSelectedCountryButtonClick(object sender, RoutedEventArgs e)
        {
            this.IsFlagSelectorOpen = !this.IsFlagSelectorOpen;
            this.Changed(this, EventArgs.Empty);
        }

        private void OnCountryListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var country = this.CountryList.SelectedItem as CountryInfo;
            if (this.isUpdatingList || country == null)
            {
                return;
            }

            this.ShowSelectedCountry(country);
            this.isUpdatingList = true;
            this.CountryList.SelectedIndex = -1;
            this.isUpdatingList = false;
            this.IsFlagSelectorOpen = false;
            this.Changed(this, EventArgs.Empty);
        }
    }
}
