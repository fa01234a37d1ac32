/*
 * Wraps one library Account object for the user, exposing its profile, balance and status values
 * as properties. It forwards login, logout and availability calls to that account and relays the
 * account's property changes as AccountPropertyChanged events. Account-bound members read an empty
 * placeholder Account until InitializeAccount swaps in the one the library returns for a user name
 * and hooks its change event. The change handler also acts on status transitions: on login it
 * writes a library setup value, and on logout it unhooks and unlinks the account. Dispose runs the
 * cleanups registered during initialization. The language and country lookups go straight to the
 * library and never touch the account.
 */
using System;
using System.Collections.Generic;
using Cyvotra.Events;
using Cyvotra.Services.Interfaces;
using Cyvotra.Common;
using Cyvotra.Services.Implementation;
using Cyvotra.Services.Enums;
using ComSkyLib;
using Cyvotra.Services.Model;
using System.Linq;

namespace Cyvotra.Services.Facades
{
    public sealed class AccountFacade : IAccountFacade
    {
        #region Instance fields
        /// <summary>
        /// Library root shared by every lookup here; it is taken from the concrete SkyLibService in
        /// the constructor.
        /// </summary>
        private readonly SkyLib skyLib;
        /// <summary>
        /// Starts as an empty placeholder and is replaced by InitializeAccount through GetAccount's
        /// ref parameter, which is why it cannot be readonly.
        /// </summary>
        private Account account;

        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check, even when
        /// nothing has subscribed.
        /// </summary>
        private event EventHandler<AccountPropertyChangedEventArgs> accountPropertyChanged = delegate { };
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("AccountFacade");
        /// <summary>
        /// Holds the cleanup actions registered by InitializeAccount; Dispose runs them.
        /// </summary>
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        #endregion

        #region Constructor
        public AccountFacade(ISkyLibService skyLibService)
        {
            // The cast throws InvalidCastException if another ISkyLibService implementation is
            // passed, because the raw SkyLib is reached only through SkyLibService.
            skyLib = ((SkyLibService)skyLibService).SkyLib;
            account = new Account();
        }
        #endregion

        #region Events
        public event EventHandler<AccountPropertyChangedEventArgs> AccountPropertyChanged
        {
            add { accountPropertyChanged += value; }
            remove { accountPropertyChanged -= value; }
        }
        #endregion

        #region Properties
        public byte[] AvatarImage
        {
            get
            {
                return account.AvatarImage;
            }
            set 
            {
                VerifyArgument.IsNotNull(value);
                account.SetBinProperty(PROPKEY.CONTACT_AVATAR_IMAGE, value);
            }
        }

        public void SetProfileAttachement(byte[] value)
        {
            VerifyArgument.IsNotNull(value);
            account.SetProfileAttachment("profile://" + account.Skypename + "/MyAvatar",
                value);
        }

        public uint CyvotraOutBalance
        {
            get { return account.SkypeoutBalance; }
        }

        public string CyvotraOutBalanceCurrency
        {
            get { return account.SkypeoutBalanceCurrency; }
        }

        public uint CyvotraOutBalancePrecision
        {
            get { return account.SkypeoutPrecision; }
        }

        public string CyvotraInNumbers
        {
            get { return account.SkypeinNumbers; }
        }

        public string CallForwarding
        {
            get { return account.OfflineCallforward; }
        }

        public VoiceMailPolicy VoiceMailPolicy
        {
            get
            {
                uint unused;

                // Reports Enabled only when the status is CAPABILITY_EXISTS; a mixed or absent
                // capability reads as Disabled, and the numeric out value is discarded.
                return account
                    .GetCapabilityStatus(Contact.CAPABILITY.CAPABILITY_VOICEMAIL, out unused)
                    != Account.CAPABILITYSTATUS.CAPABILITY_EXISTS
                    ? VoiceMailPolicy.Disabled
                    : VoiceMailPolicy.Enabled;
            }
        }

        public ContactCountPolicy ContactCountPolicy
        {
            get
            {
                // Every policy other than disclosing to authorized contacts maps to None,
                // including values this switch does not name.
                switch (account.BuddycountPolicy)
                {
                    case Account.BUDDYCOUNTPOLICY.DISCLOSE_TO_NOONE:
                        return ContactCountPolicy.None;

                    case Account.BUDDYCOUNTPOLICY.DISCLOSE_TO_AUTHORIZED:
                        return ContactCountPolicy.AuthorizedContactOnly;

                    default:
                        return ContactCountPolicy.None;
                }
            }
        }
        #endregion

        #region Account properties from profile
        public string CyvotraName
        {
            get { return account.Skypename; }
        }

        public string FullName
        {
            get { return account.Fullname; }
        }

        public DateTime Birthday
        {
            get { return account.Birthday.FormattedUintToDateTime(); }
        }

        public Gender Gender
        {
            get
            {
                // The library stores gender as a number: 1 maps to Male, 2 maps to Female, and 0
                // or any other value maps to Unknown.
                switch (account.Gender)
                {
                    case 1:
                        return Services.Gender.Male;

                    case 2:
                        return Services.Gender.Female;

                    default:
                        return Services.Gender.Unknown;
                }
            }
        }

        public string Languages
        {
            get { return account.Languages; }
        }

        public string Country
        {
            get { return account.Country; }
        }

        public string Province
        {
            get { return account.Province; }
        }

        public string City
        {
            get { return account.City; }
        }

        public string PhoneHome
        {
            get { return account.PhoneHome; }
        }

        public string PhoneOffice
        {
            get { return account.PhoneOffice; }
        }

        public string PhoneMobile
        {
            get { return account.PhoneMobile; }
        }

        public string Emails
        {
            get { return account.Emails; }
        }

        public string HomePage
        {
            get { return account.Homepage; }
        }

        public string AboutMe
        {
            get { return account.About; }
        }

        public string MoodMessage
        {
            get { return account.MoodText; }
            set 
            {
                int lengthLimit;
                // The text is written when validation returns VALIDATED_OK or TOO_LONG; any other
                // result leaves the mood text unchanged and returns without signalling the caller.
                SkyLib.VALIDATERESULT result = SkyLib.ValidateProfileString(
                    PROPKEY.CONTACT_MOOD_TEXT, value, out lengthLimit);

                if (result == SkyLib.VALIDATERESULT.VALIDATED_OK 
                    || result == SkyLib.VALIDATERESULT.TOO_LONG)
                {
                    account.SetStrProperty(PROPKEY.CONTACT_MOOD_TEXT, value);
                }
            }
        }
        #endregion
        #region Account status properties

        public AccountStatus Status
        {
            // These are plain numeric casts, so AccountStatus, NativeLogoutReason and
            // CentralBuddyListSyncStatus must keep the library's numbering or values will be
            // misread.
            get { return (AccountStatus)account.Status; }
        }

        public NativeLogoutReason NativeLogoutReason
        {
            get { return (NativeLogoutReason)account.LogoutReason; }
        }

        public CentralBuddyListSyncStatus CentralBuddyListSyncStatus
        {
            get { return (CentralBuddyListSyncStatus)account.CblSyncStatus; }
        }


        public string UserName
        {
            get { return account.Skypename; }
        }

        #endregion

        public void Login(ContactFacade.ContactAvailability availability)
        {
            // The cast keeps the numeric value, so ContactAvailability has to stay aligned with
            // Contact.AVAILABILITY.
            account.Login((Contact.AVAILABILITY)availability);
        }
         
        public void Login()
        {
            account.Login();
        }

        public bool ValidateAvatar(byte[] avatarImage)
        {
            VerifyArgument.IsNotNull(avatarImage, "avatarImage");
            int maxSize;
            SkyLib.VALIDATERESULT result = SkyLib.ValidateAvatar(avatarImage, out maxSize);
            // TOO_LONG is accepted as well as VALIDATED_OK, but only with a positive size limit;
            // for example, TOO_LONG with maxSize 0 returns false.
            return (result == SkyLib.VALIDATERESULT.VALIDATED_OK
                || result == SkyLib.VALIDATERESULT.TOO_LONG) && maxSize > 0;
        }

        public void SetAvailability(ContactFacade.ContactAvailability availability)
        {
            account.SetAvailability((Contact.AVAILABILITY)availability);
        }

        public ContactFacade.ContactAvailability GetAvailability()
        {
            return (ContactFacade.ContactAvailability)account.Availability;
        }

        public void LoginWithPassword(string password, bool savePassword, bool saveDataLocally)
        {
            account.LoginWithPassword(password, savePassword, saveDataLocally);
        }

        public void Logout(bool clearSavedPassword)
        {
            account.Logout(clearSavedPassword);
        }

        public void InitializeAccount(string userName)
        {
            Common.DebugHelper.TraceEnter();
            // Unhooks and unlinks any previously held account first, so a repeated call does not
            // leave the old object subscribed; removing a handler that was never added does
            // nothing in C#.
            ClearAccountState();
            // GetAccount replaces the account reference in place; when it returns false, the
            // placeholder stays and the call throws.
            if (!skyLib.GetAccount(userName, ref account))
            {
                throw new InvalidOperationException("Cannot get an account for user '" +
                    userName + "'. An account for that user probably already exists.");
            }
            // Subscribing only after the swap ties the handler to the account the library returned
            // rather than to the placeholder.
            account.PropertyChangeEvent += RaiseAccountPropertyChanged;

            // Registered so that Dispose detaches the handler and unlinks the account.
            delegatedDisposables.Add(ClearAccountState);
            Common.DebugHelper.TraceExit();
        }
        public string GetDefaultAccountName()
        {
            return skyLib.GetDefaultAccountName();
        }

        public Dictionary<string, string> GetISOLanguageInfo()
        {
            Common.DebugHelper.TraceEnter();
            string[] languageCodeList;
            string[] languageNameList;

            skyLib.GetISOLanguageInfo(out languageCodeList, out languageNameList);

            Dictionary<string, string> languageInfo = new Dictionary<string, string>();
            // The two arrays are paired by index, so the name list must be at least as long as the
            // code list; a repeated code makes Dictionary.Add throw ArgumentException.
            for (int i = 0; i < languageCodeList.Length; i++)
            {
                languageInfo.Add(languageCodeList[i], languageNameList[i]);
            }
            Common.DebugHelper.TraceExit();
            return languageInfo;
        }

        public string GetISOCountryCodeFromNumber(string number)
        {
            return skyLib.GetISOCountryCodebyPhoneNo(number);
        }

        public Dictionary<string, CountryInfo> GetISOCountryInfo()
        {
            Common.DebugHelper.TraceEnter();
            string[] countryCodeList;
            string[] countryNameList;
            uint[] countryDiallingPrefixList;
            string[] unusedPhoneCodes;

            // The fourth output list is requested from the library but is not copied into the
            // result.
            skyLib.GetISOCountryInfo(out countryCodeList, out countryNameList,
                out countryDiallingPrefixList, out unusedPhoneCodes);

            Dictionary<string, CountryInfo> countryInfo = new Dictionary<string, CountryInfo>();
            // Results are keyed by ISO code, with the code repeated inside each CountryInfo; the
            // arrays are paired by index as in GetISOLanguageInfo, and a repeated code throws.
            for (int i = 0; i < countryCodeList.Length; i++)
            {
                countryInfo.Add(countryCodeList[i], new CountryInfo
                {
                    CountryCode = countryCodeList[i],
                    CountryName = countryNameList[i],
                    DiallingPrefix = countryDiallingPrefixList[i]
                });
            }
            Common.DebugHelper.TraceExit();
            return countryInfo;
        }
        #region IDisposable Members

        public void Dispose()
        {
            Common.DebugHelper.TraceEnter();
            // The registered cleanups run only when the guard reports that the facade can be
            // disposed.
            if(disposeGuard.CanDispose)
            {
                delegatedDisposables.Dispose();
            }
            Common.DebugHelper.TraceExit();
           
        }

        #endregion

        #region Event Raising
        private void RaiseAccountPropertyChanged(ObjectInterface sender,
            ObjectInterface.OnPropertyChangeEventArgs e)
        {
            Common.DebugHelper.TraceEnter();
            try
            {
                // Status is read from the sender when the event fires, so each forwarded change
                // carries the account's current status alongside the changed property key.
                Account.STATUS status = ((Account)sender).Status;
                // Subscribers are notified before the login and logout handling below, so an
                // exception thrown by a subscriber skips that handling.
                accountPropertyChanged(this, new AccountPropertyChangedEventArgs((PropertyType)e.propKey, (AccountStatus)status));

                if (e.propKey == PROPKEY.ACCOUNT_STATUS)
                {
                    if (status == Account.STATUS.LOGGED_IN)
                    {
                        //NOTE: after login set setup to use current inbox values
                        Setup setup = ((GI)skyLib).GetSetup();
                        // The setup is obtained through the GI cast of skyLib, and this value is
                        // written on every transition to LOGGED_IN.
                        setup.SetInt("Lib/Conversation/RecentlyLiveTimeout", 0);
                    }
                    else if (status == Account.STATUS.LOGGED_OUT)
                    {
                        // After logout the handler is removed and the account unlinked, so no
                        // further changes are relayed until InitializeAccount runs again.
                        ClearAccountState();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so it still propagates to the
                // library's event dispatch.
                Common.ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
            Common.DebugHelper.TraceExit();
        }
        #endregion

        private void ClearAccountState()
        {
            // The handler is removed before Unlink so the facade stops relaying this account's
            // changes.
            account.PropertyChangeEvent -= RaiseAccountPropertyChanged;
            account.Unlink();
        }
    }
}
