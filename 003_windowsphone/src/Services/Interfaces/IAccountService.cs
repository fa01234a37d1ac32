/*
 * Declares the UI-facing account service, which presents account data in view-ready forms: avatars
 * as ImageSource, credit as a string with a HasCyvotraCredit flag, and languages and emails as
 * lists. It also switches presence between online and offline, and looks up country data from
 * phone numbers. Unlike IAccountFacade it raises a separate AvatarImageChanged event as well as
 * AccountPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Cyvotra.Events;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Interfaces
{
    public interface IAccountService
    {
        event EventHandler AvatarImageChanged;
        event EventHandler<AccountPropertyChangedEventArgs> AccountPropertyChanged;

        string GetDefaultAccountName();

        /// <summary>
        /// Gets the avatar for the current user.
        /// </summary>
        ImageSource GetAvatarOrDefaultImage();

        /// <summary>
        /// Try form of the avatar lookup: it reports through its bool result whether an avatar
        /// exists. GetAvatarOrDefaultImage instead falls back to a default image.
        /// </summary>
        bool TryGetAvatarImage(out ImageSource avatar);

        /// <summary>
        /// Determines whether this instance is offline.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is offline; otherwise, <c>false</c>.
        /// </returns>
        bool IsAccountOffline();

        /// <summary>
        /// Presence is switched with this method and SetAccountPresenceToOffline. IsAccountOffline
        /// reads the current state.
        /// </summary>
        void SetAccountPresenceToOnline();

        void SetAvatarImage(ImageSource avatar);

        string GetUserName();

        Dictionary<string, CountryInfo> ISOCountryInfo { get; }

        CountryInfo CountryInfo { get; }

        /// <summary>
        /// Returns a whole CountryInfo, unlike IAccountFacade.GetISOCountryCodeFromNumber, which
        /// returns only a code string.
        /// </summary>
        CountryInfo GetISOCountryInfoFromNumber(string number);

        string CyvotraCredit { get; }

        bool HasCyvotraCredit { get; }

        string CyvotraInNumbers { get; }

        string CallForwardingNumber { get; }

        VoiceMailPolicy VoiceMailPolicy { get; }

        ContactCountPolicy ContactCountPolicy { get; }

        string CyvotraName { get; }

        string FullName { get; }

        DateTime Birthday { get; }

        Gender Gender { get; }

        /// <summary>
        /// Languages and Emails are lists here, where IAccountFacade exposes them as single
        /// strings.
        /// </summary>
        List<string> Languages { get; }

        string Country { get; }

        string CountryPrefix { get; }

        string DiallingPrefix { get; }

        string Province { get; }

        string City { get; }

        string PhoneHome { get; }

        string PhoneOffice { get; }

        string PhoneMobile { get; }

        List<string> Emails { get; }

        string HomePage { get; }

        string AboutMe { get; }

        string MoodMessage { get; set; }

        void SetAccountPresenceToOffline();
    }
}
