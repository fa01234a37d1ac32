/*
 * Serves a fixed, in-memory account through IAccountService. Most profile values are plain
 * auto-properties that keep whatever a caller sets, while country, presence and user-name queries
 * return constant answers. The constructor attaches empty handlers to both events before anything
 * else, so code raising them never meets a null delegate. Avatar queries build images from two
 * bundled paths: a 62x62 one for GetAvatarOrDefaultImage and a 276x276 one for TryGetAvatarImage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Cyvotra.Common;
using Cyvotra.Events;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Events;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Stubs
{
    public class AccountServiceStub : IAccountService
    {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Initialization of members")]
        public AccountServiceStub()
        {
            // Runs first, so both events already hold a handler by the time the object is
            // returned.
            this.InitializeEvents();

            // The lists have private setters, so callers can add or remove entries but cannot swap
            // in another list or set them to null.
            this.Emails = new List<string>();
            this.Languages = new List<string>();
        }

        public event EventHandler AvatarImageChanged;

        public event EventHandler<AccountPropertyChangedEventArgs> AccountPropertyChanged;

        public String CyvotraName { get; set; }

        public string FullName { get; set; }

        public DateTime Birthday { get; set; }

        public Gender Gender { get; set; }

        public List<string> Languages { get; private set; }

        public string Country { get; set; }

        /// <summary>
        /// Always empty, whatever Country is set to.
        /// </summary>
        public string CountryPrefix
        {
            get { return string.Empty; }
        }

        public string DiallingPrefix
        {
            get { return string.Empty; }
        }

        public string Province { get; set; }

        public string City { get; set; }

        public string PhoneHome { get; set; }

        public string PhoneOffice { get; set; }

        public string PhoneMobile { get; set; }

        public List<string> Emails { get; private set; }

        public string HomePage { get; set; }

        public string AboutMe { get; set; }

        public string MoodMessage { get; set; }
        
        public ImageSource GetAvatarOrDefaultImage()
        {
            // Always the small default image; no stored avatar is consulted.
            var avatar = GetDefaultSmallAvatar();
            return avatar;
        }

        public Dictionary<string, CountryInfo> ISOCountryInfo
        {
            get
            {
                // A new, empty dictionary on every read, so any entries a caller adds are lost by
                // the next read.
                return new Dictionary<string, CountryInfo>();
            }
        }

        public CountryInfo CountryInfo
        {
            get
            {
                // Also a fresh object on every read, so changes made to the returned instance are
                // not kept.
                return new CountryInfo();
            }
        }
        public string GetDefaultAccountName()
        {
            return "Design Time Data";
        }

        public void SetAccountPresenceToOnline()
        {
        }

        public void SetAccountPresenceToOffline()
        {
        }

        public void SetAvatarImage(ImageSource avatar)
        {
            // Callers that try to set an avatar get NotImplementedException.
            throw new NotImplementedException();
        }

        public string GetUserName()
        {
            return string.Empty;
        }

        public bool IsAccountOffline()
        {
            // Always false, and the two presence methods above do nothing, so the account always
            // reads as online.
            return false;
        }

        public string CyvotraCredit { get; set; }

        public bool HasCyvotraCredit { get; set; }

        /// <summary>
        /// Never assigned in this class, so it keeps its default of null.
        /// </summary>
        public string CyvotraInNumbers { get; private set; }

        public VoiceMailPolicy VoiceMailPolicy { get; set; }

        public string CallForwardingNumber { get; set; }

        public ContactCountPolicy ContactCountPolicy { get; set; }

        public CountryInfo GetISOCountryInfoFromNumber(string number)
        {
            // The number is ignored; every input maps to dialling prefix 1 and country code "US".
            return new CountryInfo { DiallingPrefix = 1, CountryCode = "US", CountryName = @"United States" };
        }

        public bool TryGetAvatarImage(out ImageSource avatar)
        {
            // Always succeeds with the large 276x276 image, so a caller's fallback branch never
            // runs.
            avatar = GetDefaultLargeAvatar();
            return true;
        }

        private static ImageSource GetDefaultSmallAvatar()
        {
            return ImageUtility.CreateImageFromPath(new Uri("/Images/avatar_myself_62x62.png", UriKind.Relative));
        }

        private static ImageSource GetDefaultLargeAvatar()
        {
            return ImageUtility.CreateImageFromPath(new Uri("/Images/avatar_myself_276x276.png", UriKind.Relative));
        }

        private void InitializeEvents()
        {
            // Add empty delegates to prevent "Object reference not set to an instance of an object".
            this.AvatarImageChanged += delegate
            {
                // Do nothing...
            };

            this.AccountPropertyChanged += delegate
            {
                // Do nothing...
            };
        }
    }
}
