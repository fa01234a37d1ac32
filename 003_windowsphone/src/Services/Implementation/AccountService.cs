namespace Cyvotra.Services.Implementation
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows.Media;
    
    using Cyvotra.Common;
    using Cyvotra.Events;
    using Cyvotra.Services.Enums;
    using Cyvotra.Services.Facades;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Services.Model;

    #endregion

    /// <summary>
    /// Service wrapping the native api calls for application operations 
    /// </summary>
    public sealed class AccountService : IAccountService, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Facade whose events and values back every member; the service subscribes to it and
        /// unsubscribes on disposal.
        /// </summary>
        private readonly IAccountFacade userAccount;
        /// <summary>
        /// Gates disposal: the registered unsubscribe runs only while this guard reports
        /// CanDispose.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("AccountService");
        /// <summary>
        /// Collects the teardown actions run by Dispose; holds the unsubscribe added in the
        /// constructor.
        /// </summary>
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

        /// <summary>
        /// Null until the first ISOLanguageInfo read, then kept for the life of the service.
        /// </summary>
        private Dictionary<string, string> languageInfo;
        /// <summary>
        /// Null until the first ISOCountryInfo read, then kept for the life of the service.
        /// </summary>
        private Dictionary<string, CountryInfo> countryInfo;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountService"/> class.
        /// </summary>
        /// <param name="accountFacade">The account facade.</param>
        public AccountService(IAccountFacade accountFacade)
        {
            VerifyArgument.IsNotNull(accountFacade);

            this.userAccount = accountFacade;
            this.userAccount.AccountPropertyChanged += this.OnUserAccountPropertyChange;

            // Registered so that Dispose removes this handler and the facade no longer calls into
            // a disposed service.
            this.delegatedDisposables.Add(() => this.userAccount.AccountPropertyChanged -= this.OnUserAccountPropertyChange);

            // The handler raises both events without a null check, so each gets an empty delegate
            // here.
            this.InitializeEvents();
        }

        public void Dispose()
        {
            // Dispose can be called more than once; the guard decides whether the teardown
            // actually runs.
            if (this.disposeGuard.CanDispose)
            {
                this.delegatedDisposables.Dispose();
            }
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Occurs when [avatar image changed].
        /// </summary>
        public event EventHandler AvatarImageChanged;

        /// <summary>
        /// Occurs when [account property changed].
        /// </summary>
        public event EventHandler<AccountPropertyChangedEventArgs> AccountPropertyChanged;
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the avatar image or the default one
        /// </summary>
        /// <returns>Avatar image source.</returns>
        public ImageSource GetAvatarOrDefaultImage()
        {
            var imageBytes = this.userAccount.AvatarImage;
            ImageSource avatar = ImageUtility.ConvertByteArrayToImage(imageBytes);
            // A null from the conversion, such as for missing or unreadable bytes, falls back to
            // the bundled default.
            if (avatar == null)
            {
                avatar = GetDefaultSmallAvatar();
            }

            return avatar;
        }

        /// <summary>
        /// Tries the get avatar image.
        /// </summary>
        /// <param name="avatar">The avatar image.</param>
        /// <returns><value>true</value> if image retrieved successfully; <value>false</value> otherwize</returns>
        public bool TryGetAvatarImage(out ImageSource avatar)
        {
            var imageBytes = this.userAccount.AvatarImage;
            // Same conversion as GetAvatarOrDefaultImage, but here there is no default fallback.
            var result = ImageUtility.ConvertByteArrayToImage(imageBytes);
            if (result != null)
            {
                avatar = result;
                return true;
            }

            // The out parameter must be assigned on every path, so the failure path sets it to
            // null.
            avatar = null;
            return false;
        }
        #endregion

        #region Account Properties

        /// <summary>
        /// Gets the account's Cyvotra Credit.
        /// </summary>
        /// <value>Cyvotra Credit</value>
        public string CyvotraCredit
        {
            get
            {
                // Raw balance in minor units. The precision below says how many of its digits are
                // decimals.
                double cyvotraCredit = this.userAccount.CyvotraOutBalance;

                var precision = (int)this.userAccount.CyvotraOutBalancePrecision;
                var currency = this.userAccount.CyvotraOutBalanceCurrency;

                // Clone the culture to not affect the original.
                CultureInfo currentCultureInfo = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();

                
                // Matches only the neutral "fr" culture, not specific ones such as "fr-FR". The
                // replacement en-US instance is also writable.
                if (currentCultureInfo.Name == "fr" && currency == "USD")
                {
                    // Set the culture to en-US as a workaround for French being set, but US currency and $ being returned.
                    currentCultureInfo = new CultureInfo("en-US");
                }

                // The currency code itself is shown as the symbol. With en-US and "USD", 12.34
                // formats as "USD12.34".
                currentCultureInfo.NumberFormat.CurrencySymbol = currency;
                // CurrencyDecimalDigits accepts 0 to 99; a precision outside that range throws
                // here.
                currentCultureInfo.NumberFormat.CurrencyDecimalDigits = precision;

                // A precision of zero leaves the balance unscaled. Example: 1234 with precision 2
                // becomes 12.34.
                if (precision > 0)
                {
                    cyvotraCredit = cyvotraCredit / Math.Pow(10, precision);
                }

                return cyvotraCredit.ToString("C", currentCultureInfo);
            }
        }

        /// <summary>
        /// Checks if there are any cyvotra credit associated with the account.
        /// </summary>
        /// <value>True if cyvotra credit exists, false otherwise.</value>
        public bool HasCyvotraCredit
        {
            get
            {
                // Compares the raw, unscaled balance, so any non-zero value counts, including a
                // negative one.
                return this.userAccount.CyvotraOutBalance != 0;
            }
        }

        /// <summary>
        /// Gets call forwarding number, if existing, from account.
        /// </summary>
        /// <value>
        /// A string that contains call forwading number; otherwise, empty.
        /// </value>
        public string CallForwardingNumber
        {
            get
            {
                var callfd = this.userAccount.CallForwarding;
                if (!string.IsNullOrEmpty(callfd))
                {
                    // Expects exactly three comma-separated fields, with the number in the third.
                    // "a,b,123" gives "123". Any other field count gives an empty string.
                    var callfds = callfd.Split(',');
                    if (callfds.Length == 3)
                    {
                        return callfds[2];       
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the user's voicemail policy.
        /// </summary>
        /// <value>
        /// The voicemail policy of the account.
        /// </value>
        public VoiceMailPolicy VoiceMailPolicy
        {
            get
            {
                return this.userAccount.VoiceMailPolicy;
            }
        }

        /// <summary>
        /// Gets the user's contact Count policy status.
        /// </summary>
        /// <value>
        /// Can limit the user's contact count.
        /// </value>
        public ContactCountPolicy ContactCountPolicy
        {
            get
            {
                return this.userAccount.ContactCountPolicy;
            }
        }
        
        /// <summary>
        /// Gets the user's CyvotraIn number.
        /// </summary>
        /// <value>
        /// CyvotraIn number(s).
        /// </value>
        public string CyvotraInNumbers
        {
            get
            {
                return this.userAccount.CyvotraInNumbers;
            }
        }

        /// <summary>
        /// Gets the user's Cyvotra name.
        /// </summary>
        /// <value>
        /// Cyvotra name.
        /// </value>
        public string CyvotraName
        {
            get
            {
                return this.userAccount.CyvotraName;
            }
        }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        /// <value>
        /// The user's full name.
        /// </value>
        public string FullName
        {
            get
            {
                return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.FullName);
            }
        }

        /// <summary>
        /// Gets the user's birthday.
        /// </summary>
        public DateTime Birthday
        {
            get
            {
                return this.userAccount.Birthday;
            }
        }

        /// <summary>
        /// Gets the user's gender.
        /// </summary>
        /// <value>Enum with user's gender</value>
        public Gender Gender
        {
            get
            {
                return this.userAccount.Gender;
            }
        }

        /// <summary>
        /// Gets the user's languages as ISO-639-1 codes.
        /// </summary>
        /// <value>A list containing the ISO-639-1 codes for the user's languages.</value>
        public List<string> Languages
        {
            get
            {
                // Codes are separated by spaces. Repeated spaces produce no empty entries because
                // they are removed here.
                List<string> isoLanguages = this.userAccount.Languages.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                List<string> languagesAndCountry = new List<string>();

                foreach (string item in isoLanguages)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        // Every code must be a key of ISOLanguageInfo; an unknown code throws
                        // KeyNotFoundException.
                        languagesAndCountry.Add(this.ISOLanguageInfo[item]);
                    }
                }

                return languagesAndCountry;
            }
        }

        /// <summary>
        /// Gets the user's country.
        /// </summary>
        /// <value>
        /// A string containing the user's country ISO 3166-2 code.
        /// </value>
        public string Country
        {
            get
            {
                string userCountry = this.userAccount.Country;
                
                // An empty or unknown account country falls back to the device region's display
                // name. This getter returns a name, not a code.
                if (string.IsNullOrEmpty(userCountry))
                {
                    return RegionInfo.CurrentRegion.DisplayName;
                }

                if (this.ISOCountryInfo.ContainsKey(userCountry))
                {
                     return this.ISOCountryInfo[userCountry].CountryName;                    
                }

                return RegionInfo.CurrentRegion.DisplayName;
            }
        }

        /// <summary>
        /// Gets the user's country prefix.
        /// </summary>
        /// <value>
        /// A string containing the user's country prefix.
        /// </value>
        public string CountryPrefix
        {
            get
            {
                string userCountry = this.userAccount.Country;

                if (string.IsNullOrEmpty(userCountry))
                {
                    // Only the fallback is lower-cased. The account's own code is returned
                    // unchanged.
                    return RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
                }

                return userCountry;                
            }
        }

        /// <summary>
        /// Gets the user's country dialling prefix.
        /// </summary>
        /// <value>
        /// A string containing the user's country dialling prefix.
        /// </value>
        public string DiallingPrefix
        {
            get
            {
                string userCountry = this.userAccount.Country;

                if (string.IsNullOrEmpty(userCountry))
                {
                    // Lower-cased device region code, used as the lookup key when the account has
                    // no country.
                    userCountry = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
                }

                CountryInfo info;
                if (this.ISOCountryInfo.TryGetValue(userCountry, out info))
                {
                     // Invariant culture keeps the digits free of locale-specific formatting.
                     return info.DiallingPrefix.ToString(System.Globalization.CultureInfo.InvariantCulture);                  
                }

                // An unknown country code gives an empty string, not an exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the user's country info.
        /// </summary>
        /// <value>
        /// The user's country info; otherwise, an empty country info.
        /// </value>
        public CountryInfo CountryInfo
        {
            get
            {
                string userCountry = this.userAccount.Country;

                if (string.IsNullOrEmpty(userCountry))
                {
                    userCountry = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower();
                }

                CountryInfo info;
                if (this.ISOCountryInfo.TryGetValue(userCountry, out info))
                {
                   return info;
                }

                // An unknown country yields a default CountryInfo instead of null.
                return new CountryInfo();
            }
        }

        /// <summary>
        /// Gets the user's province.
        /// </summary>
        /// <value>
        /// A string containing the user's province.
        /// </value>
        public string Province
        {
            get
            {
                return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.Province);
            }
        }

        /// <summary>
        /// Gets the user's city.
        /// </summary>
        /// <value>
        /// A string containing the user's city.
        /// </value>
        public string City
        {
            get
            {
                return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.City);   
            }
        }

        /// <summary>
        /// Gets the user's home phone number.
        /// </summary>
        /// <value>
        /// A string containing the user's home phone number.
        /// </value>
        public string PhoneHome
        {
            get
            {
                return this.userAccount.PhoneHome;
            }
        }

        /// <summary>
        /// Gets the user's office phone number.
        /// </summary>
        /// <value>
        /// A string containing the user's office phone number.
        /// </value>
        public string PhoneOffice
        {
            get
            {
                return this.userAccount.PhoneOffice;
            }
        }

        /// <summary>
        /// Gets the user's mobile phone number.
        /// </summary>
        /// <value>
        /// A string containing the user's mobile phone number.
        /// </value>
        public string PhoneMobile
        {
            get
            {
                return this.userAccount.PhoneMobile;
            }
        }

        /// <summary>
        /// Gets the user's eMail(s).
        /// </summary>
        /// <value>
        /// A list containing the user's eMail(s).
        /// </value>
        public List<string> Emails
        {
            get
            {
                // Addresses are separated by spaces, and empty entries are dropped.
                List <string> emails = this.userAccount.Emails.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                return emails;                
            }
        }

        /// <summary>
        /// Gets the user's home page.
        /// </summary>
        /// <value>
        /// A string containing the user's home page.
        /// </value>
        public string HomePage
        {
            get
            {
                return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.HomePage);
            }
        }

        /// <summary>
        /// Gets the user's about page.
        /// </summary>
        /// <value>
        /// A string containing the user's about.
        /// </value>
        public string AboutMe
        {
            get
            {
                return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.AboutMe);
            }
        }

        /// <summary>
        /// Gets or sets the user's moodmessage.
        /// </summary>
        /// <value>
        /// A string containing the user's moodmessage.
        /// </value>
        public string MoodMessage
        {
            get
            {
                return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.MoodMessage);
            }
            set
            {               
                // Stored as given. Unsafe characters are only replaced when the value is read
                // back.
                this.userAccount.MoodMessage = value;
            }
        }

        /// <summary>
        /// Sets the user's avatar image.
        /// </summary>
        /// <param name="avatar">The image object for the user's avatar.</param>
        public void SetAvatarImage(ImageSource avatar)
        {
            VerifyArgument.IsNotNull(avatar, "avatar");
            // Each size is converted and validated independently. The small image can be stored
            // while the large one is skipped, or the other way round.
            byte[] converted = ImageUtility.ConvertImageToByteArray(avatar, Constants.SmallAccountAvatarSize, Constants.SmallAccountAvatarSize, Constants.DefaultJpegQualityLevel);

            // Check if image is valid.
            if (converted != null && userAccount.ValidateAvatar(converted))
            {
                // The stored bytes carry a leading zero byte in front of the encoded image.
                var image = Insert0(converted);
                userAccount.AvatarImage = image;
            }

            converted = ImageUtility.ConvertImageToByteArray(avatar, Constants.LargeAccountAvatarSize, Constants.LargeAccountAvatarSize, Constants.DefaultJpegQualityLevel);

            // Check if image is valid.
            if (converted != null && userAccount.ValidateAvatar(converted))
            {
                var profileImage = Insert0(converted);
                userAccount.SetProfileAttachement(profileImage);
            }
        }

        /// <summary>
        /// Gets the user's username.
        /// </summary>
        /// <value>
        /// A string containing the user's username.
        /// </value>
        public string GetUserName()
        {
            return UnicodeHelper.ReplaceUnsafeCharacters(this.userAccount.UserName);
        }

        /// <summary>
        /// Gets the default account name (either from the sign in password page or from the
        /// account login page.
        /// </summary>
        /// <returns>The default account name.</returns>
        public string GetDefaultAccountName()
        {
            return this.userAccount.GetDefaultAccountName();
        }

        /// <summary>
        /// Determines whether the current account is offline.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if the current account is offline; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAccountOffline()
        {
            // Only Offline counts; every other availability state returns false.
            if (this.userAccount.GetAvailability() == ContactFacade.ContactAvailability.Offline)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the account presence to online.
        /// </summary>
        public void SetAccountPresenceToOnline()
        {
            this.userAccount.SetAvailability(ContactFacade.ContactAvailability.Online);
        }

        /// <summary>
        /// Sets the account presence to offline.
        /// </summary>
        public void SetAccountPresenceToOffline()
        {
            this.userAccount.SetAvailability(ContactFacade.ContactAvailability.Offline);
        }        

        /// <summary>
        /// Gets the ISO Language information.
        /// This contains a mapping between language codes and the associated full name in English.
        /// </summary>
        /// <value>The information about the translation languages.</value>
        public Dictionary<string, string> ISOLanguageInfo
        {
            get
            {
                // Fetched once and reused afterwards. A null result leaves the field null, so the
                // next read fetches again.
                if (this.languageInfo == null)
                {
                    this.languageInfo = this.userAccount.GetISOLanguageInfo();
                }
                
                return this.languageInfo;
            }
        }

        /// <summary>
        /// Gets the ISO country information.
        /// </summary>
        /// <value>The information about the translation country codes.</value>
        public Dictionary<string, CountryInfo> ISOCountryInfo
        {
            get
            {
                // Fetched once and reused afterwards. A null result leaves the field null, so the
                // next read fetches again.
                if (this.countryInfo == null)
                {
                    this.countryInfo = this.userAccount.GetISOCountryInfo();
                }

                return this.countryInfo;
            }          
        }

        /// <summary>
        /// Gets the ISO country info from number.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>Country info of corresponding ISO</returns>
        public CountryInfo GetISOCountryInfoFromNumber(string number)
        {
             // Get country dialling prefix from number. 
            string isc = this.userAccount.GetISOCountryCodeFromNumber(number);
            // Throws KeyNotFoundException when the code returned for the number is not a key of
            // ISOCountryInfo.
            return this.ISOCountryInfo[isc];
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Initializes the events.
        /// </summary>
        private void InitializeEvents()
        {
            // Empty subscribers let both events be raised without null checks.
            this.AvatarImageChanged = delegate { };
            this.AccountPropertyChanged = delegate { };
        }

        /// <summary>
        /// Called when an account property changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Cyvotra.Events.AccountPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnUserAccountPropertyChange(object sender, AccountPropertyChangedEventArgs e)
        {
            PropertyType property = e.PropertyType;
            // An avatar change raises AvatarImageChanged first; every change, including this one,
            // is then forwarded unchanged through AccountPropertyChanged.
            if (property == PropertyType.ContactAvatarImage)
            {
                this.AvatarImageChanged(this, EventArgs.Empty);
            }

            this.AccountPropertyChanged(this, e);
        }

        #endregion Private Methods

        #region Private Static Methods

        /// <summary>
        /// Gets the default small avatar image.
        /// </summary>
        /// <returns>Default small avatar image</returns>
        private static ImageSource GetDefaultSmallAvatar()
        {
            // Relative URI to an image resource packaged with the application.
            return ImageUtility.CreateImageFromPath(new Uri(@"/Images/avatar_myself_62x62.png", UriKind.Relative));
        }
        
        /// <summary>
        /// Returns a new array one byte longer with 0 at index 0. The input is left unchanged: 100
        /// bytes in, 101 bytes out.
        /// </summary>
        private static byte[] Insert0(byte[] image)
        {
            byte[] image0 = new byte[image.Length + 1];
            image0[0] = 0;
            image.CopyTo(image0, 1);
            return image0;
        }
        #endregion Private Static Methods
    }
}
