/*
 * Declares the account contract over the underlying client: logging in and out, reading the
 * account status and the logout reason, setting the user's own availability, and exposing the
 * signed-in user's profile, balance and policy values. Changes surface through the single
 * AccountPropertyChanged event, not through per-property events. Availability here is typed as
 * ContactFacade.ContactAvailability, not as the Availability enum of this namespace. Avatar bytes
 * can be checked with ValidateAvatar, and the profile attachment is set through its own method.
 */
using System;
using System.Collections.Generic;
using Cyvotra.Events;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates account features.
    /// </summary>
    public interface IAccountFacade
    {
        event EventHandler<AccountPropertyChangedEventArgs> AccountPropertyChanged;
        AccountStatus Status { get; }
        NativeLogoutReason NativeLogoutReason { get; }

        /// <summary>
        /// The two Login overloads differ only in whether a starting availability is given.
        /// LoginWithPassword also takes the password and two flags that choose what is kept on the
        /// device.
        /// </summary>
        void Login(ContactFacade.ContactAvailability availability);

        void Login();

        void LoginWithPassword(string password, bool savePassword, bool saveDataLocally);

        /// <summary>
        /// clearSavedPassword chooses whether a stored password is dropped together with the
        /// session.
        /// </summary>
        void Logout(bool clearSavedPassword);

        Dictionary<string, string> GetISOLanguageInfo();

        Dictionary<string, CountryInfo> GetISOCountryInfo();

        /// <summary>
        /// Returns a country code string for a phone number. IAccountService offers the same lookup
        /// returning a full CountryInfo.
        /// </summary>
        string GetISOCountryCodeFromNumber(string number);

        void InitializeAccount(string userName);

        string GetDefaultAccountName();

        void SetAvailability(ContactFacade.ContactAvailability availability);

        ContactFacade.ContactAvailability GetAvailability();

        /// <summary>
        /// Gets the user name (skypename) of the active account
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Balance, currency and precision are separate members and have to be read together to
        /// present one credit amount.
        /// </summary>
        uint CyvotraOutBalance { get; }

        string CyvotraOutBalanceCurrency { get; }

        uint CyvotraOutBalancePrecision { get; }

        string CyvotraInNumbers { get; }

        string CallForwarding { get; }

        VoiceMailPolicy VoiceMailPolicy { get; }

        ContactCountPolicy ContactCountPolicy { get; }

        /// <summary>
        /// Holds raw image bytes rather than an ImageSource. ValidateAvatar is the member for
        /// checking such bytes.
        /// </summary>
        byte[] AvatarImage { get; set; }

        void SetProfileAttachement(byte[] value);

        string CyvotraName { get; }

        string FullName { get; }

        DateTime Birthday { get; }

        Gender Gender { get; }

        /// <summary>
        /// Languages and Emails are single strings here, while IAccountService exposes them as
        /// List&lt;string&gt;.
        /// </summary>
        string Languages { get; }

        string Country { get; }

        string Province { get; }

        string City { get; }

        string PhoneHome { get; }

        string PhoneOffice { get; }

        string PhoneMobile { get; }

        string Emails { get; }

        string HomePage { get; }

        string AboutMe { get; }

        string MoodMessage { get; set; }

        CentralBuddyListSyncStatus CentralBuddyListSyncStatus { get; }

        /// <summary>
        /// Validate avatar picture.
        /// </summary>
        /// <param name="avatarImage">Avatar's picture.</param>
        /// <returns>Is valid or not.</returns>
        bool ValidateAvatar(byte[] avatarImage);
    }
}
