/*
 * Wraps native account and content-item objects from an interop layer in managed classes derived
 * from ObjectInterface. Each constructor asks Utility.cyvotraFactory for a native object, passes
 * it to the base class, then keeps a typed view of the base's NativeObject for later calls.
 * Account's properties read values by PROPKEY through the inherited GetIntProperty, GetStrProperty
 * and GetBinProperty, and cast integers to the nested enums. Its methods forward straight to
 * numbered native calls, and shorter overloads fill in fixed defaults before calling the full
 * overload.
 */
namespace ComSkyLib
{
    using System;

    /// <summary>
    /// Nested enums, typed property getters, and thin methods that call the native account object
    /// held in m_NativeAccount.
    /// </summary>
    public class Account : ObjectInterface
    {
        /// <summary>
        /// Filled only by the constructor. Every method below calls through this field, so it must
        /// be non-null before any of them run.
        /// </summary>
        internal SkyLibInterop.IAccount m_NativeAccount = null;
        /// <summary>
        /// Internal read-only view of the same reference, for other classes in the assembly that
        /// need the native interface.
        /// </summary>
        internal SkyLibInterop.IAccount NativeAccount
        {
            get { return m_NativeAccount; }
        }

        /// <summary>
        /// The factory call runs first, as the base constructor argument, so NativeObject is
        /// already set when the body runs.
        /// </summary>
        public Account()
            : base(Utility.cyvotraFactory.Account35())
        {
            // The "as" cast yields null instead of throwing if the native object does not
            // implement IAccount. Any later method call would then fail with a
            // NullReferenceException.
            m_NativeAccount = NativeObject as SkyLibInterop.IAccount;
        }

        // Enum
        public enum STATUS
        {
            /// <summary>
            /// The numbers must match the integers the native side returns, because Status and
            /// GetStatusWithProgress cast the raw value straight to this enum. Renumbering would
            /// silently map states to the wrong names.
            /// </summary>
            LOGGED_OUT = 1,
            LOGGED_OUT_AND_PWD_SAVED = 2,
            CONNECTING_TO_P2P = 3,
            CONNECTING_TO_SERVER = 4,
            LOGGING_IN = 5,
            INITIALIZING = 6,
            LOGGED_IN = 7,
            LOGGING_OUT = 8,
        }

        /// <summary>
        /// Read through PwdChangeStatus after a ChangePassword call. Zero is PWD_OK, so a
        /// default-initialised value of this enum reads as success.
        /// </summary>
        public enum PWDCHANGESTATUS
        {
            PWD_OK = 0,
            PWD_CHANGING = 1,
            PWD_INVALID_OLD_PASSWORD = 2,
            PWD_SERVER_CONNECT_FAILED = 3,
            PWD_OK_BUT_CHANGE_SUGGESTED = 4,
            PWD_MUST_DIFFER_FROM_OLD = 5,
            PWD_INVALID_NEW_PWD = 6,
            PWD_MUST_LOG_IN_TO_CHANGE = 7,
        }

        /// <summary>
        /// Starts at 1 with no zero member, so a raw 0 from LogoutReason becomes an unnamed value
        /// of this enum.
        /// </summary>
        public enum LOGOUTREASON
        {
            LOGOUT_CALLED = 1,
            HTTPS_PROXY_AUTH_FAILED = 2,
            SOCKS_PROXY_AUTH_FAILED = 3,
            P2P_CONNECT_FAILED = 4,
            SERVER_CONNECT_FAILED = 5,
            SERVER_OVERLOADED = 6,
            DB_IN_USE = 7,
            INVALID_SKYPENAME = 8,
            INVALID_EMAIL = 9,
            UNACCEPTABLE_PASSWORD = 10,
            SKYPENAME_TAKEN = 11,
            REJECTED_AS_UNDERAGE = 12,
            NO_SUCH_IDENTITY = 13,
            INCORRECT_PASSWORD = 14,
            TOO_MANY_LOGIN_ATTEMPTS = 15,
            PASSWORD_HAS_CHANGED = 16,
            PERIODIC_UIC_UPDATE_FAILED = 17,
            DB_DISK_FULL = 18,
            DB_IO_ERROR = 19,
            DB_CORRUPT = 20,
            DB_FAILURE = 21,
            INVALID_APP_ID = 22,
            APP_ID_FAILURE = 23,
            UNSUPPORTED_VERSION = 24,
            ATO_BLOCKED = 25,
            REMOTE_LOGOUT = 26,
        }

        public enum COMMITSTATUS
        {
            COMMITTED = 1,
            COMMITTING_TO_SERVER = 2,
            COMMIT_FAILED = 3,
        }

        /// <summary>
        /// Returned by GetCapabilityStatus, which casts the native integer to this enum. The expiry
        /// timestamp comes back separately through the out parameter.
        /// </summary>
        public enum CAPABILITYSTATUS
        {
            NO_CAPABILITY = 0,
            CAPABILITY_EXISTS = 1,
            FIRST_EXPIRY_WARNING = 2,
            SECOND_EXPIRY_WARNING = 3,
            FINAL_EXPIRY_WARNING = 4,
        }

        public enum CBLSYNCSTATUS
        {
            CBL_INITIALIZING = 0,
            CBL_INITIAL_SYNC_PENDING = 1,
            CBL_SYNC_PENDING = 2,
            CBL_SYNC_IN_PROGRESS = 3,
            CBL_IN_SYNC = 4,
            CBL_SYNC_FAILED = 5,
            CBL_REMOTE_SYNC_PENDING = 6,
        }

        /// <summary>
        /// Not used as a property type here: FlamingoXmppStatus returns a plain uint, and callers
        /// cast it to this enum themselves. Values jump from 3 to 10 and from 11 to 20, so
        /// neighbouring integers are not always named members.
        /// </summary>
        public enum XMPPSTATUS
        {
            XMPP_UNLINKED = 0,
            XMPP_ONLINE = 1,
            XMPP_CONNECTING = 2,
            XMPP_PAUSING = 3,
            XMPP_ERROR_AUTH = 10,
            XMPP_ERROR_OTHER = 11,
            XMPP_DISABLED = 20,
            XMPP_OFFLINE_CYVOTRA = 21,
            XMPP_OFFLINE_EXPLICIT = 22,
        }

        /// <summary>
        /// This enum, SUBSCRIPTIONSTATUS and SERVICETYPE describe kinds of values, but
        /// GetSubscriptionInfo returns its status, package and service data as raw uint arrays.
        /// Callers must cast each element.
        /// </summary>
        public enum PACKAGETYPE
        {
            PT_NONE = 0,
            PT_SUBSCRIPTION = 1,
            PT_DAYPASS = 2,
            PT_FREETRIAL = 3,
        }

        public enum SUBSCRIPTIONSTATUS
        {
            SS_NONE = 0,
            SS_ACTIVE = 1,
            SS_CANCELLED = 2,
            SS_SUSPENDED = 3,
        }

        public enum SERVICETYPE
        {
            ST_NONE = 0,
            ST_PSTN = 1,
            ST_PREMIUMVIDEO = 2,
        }

        /// <summary>
        /// Only 0 and 2 are named. If ChatPolicy reads a 1, the cast keeps it as an unnamed enum
        /// value rather than rejecting it.
        /// </summary>
        public enum CHATPOLICY
        {
            EVERYONE_CAN_ADD = 0,
            BUDDIES_OR_AUTHORIZED_CAN_ADD = 2,
        }

        public enum SKYPECALLPOLICY
        {
            EVERYONE_CAN_CALL = 0,
            BUDDIES_OR_AUTHORIZED_CAN_CALL = 2,
        }

        public enum PSTNCALLPOLICY
        {
            ALL_NUMBERS_CAN_CALL = 0,
            DISCLOSED_NUMBERS_CAN_CALL = 1,
            BUDDY_NUMBERS_CAN_CALL = 2,
        }

        public enum AVATARPOLICY
        {
            BUDDIES_OR_AUTHORIZED_CAN_SEE = 0,
            EVERYONE_CAN_SEE = 2,
        }

        public enum BUDDYCOUNTPOLICY
        {
            DISCLOSE_TO_AUTHORIZED = 0,
            DISCLOSE_TO_NOONE = 1,
        }

        public enum TIMEZONEPOLICY
        {
            TZ_AUTOMATIC = 0,
            TZ_MANUAL = 1,
            TZ_UNDISCLOSED = 2,
        }

        public enum WEBPRESENCEPOLICY
        {
            WEBPRESENCE_DISABLED = 0,
            WEBPRESENCE_ENABLED = 1,
        }

        public enum PHONENUMBERSPOLICY
        {
            PHONENUMBERS_VISIBLE_FOR_BUDDIES = 0,
            PHONENUMBERS_VISIBLE_FOR_EVERYONE = 1,
        }

        public enum VOICEMAILPOLICY
        {
            VOICEMAIL_ENABLED = 0,
            VOICEMAIL_DISABLED = 1,
        }

        /// <summary>
        /// Sparse values (0, 5, 9). Any other integer from the native side passes through the cast
        /// without a name.
        /// </summary>
        public enum AUTHREQUESTPOLICY
        {
            AUTHREQUEST_ENABLED = 0,
            CHAT_PARTICIPANTS_CAN_AUTHREQ = 5,
            AUTHREQUEST_DISABLED = 9,
        }

        /// <summary>
        /// The RESERVED members keep the numbers 1 to 3 occupied, so ADS_ENABLED_NOTARGET stays at
        /// 4.
        /// </summary>
        public enum ADPOLICY
        {
            ADS_ENABLED = 0,
            ADS_RESERVED1 = 1,
            ADS_RESERVED2 = 2,
            ADS_RESERVED3 = 3,
            ADS_ENABLED_NOTARGET = 4,
        }

        /// <summary>
        /// Its only member is 1, so default(FEDERATEDPRESENCEPOLICY) is 0 with no name.
        /// FederatedPresencePolicy also returns a uint, not this enum.
        /// </summary>
        public enum FEDERATEDPRESENCEPOLICY
        {
            FEDERATED_DISABLE_FLAMINGO = 1,
        }


        // Property
        public Account.STATUS Status
        {
            // The cast does no range check. For example, a raw 7 gives LOGGED_IN, but a raw 9
            // gives (STATUS)9, which matches no named member.
            get { return (Account.STATUS)GetIntProperty(PROPKEY.ACCOUNT_STATUS); }
        }

        public Account.PWDCHANGESTATUS PwdChangeStatus
        {
            // The value is only meaningful after a password change has been started with
            // ChangePassword.
            get { return (Account.PWDCHANGESTATUS)GetIntProperty(PROPKEY.ACCOUNT_PWDCHANGESTATUS); }
        }

        public Account.LOGOUTREASON LogoutReason
        {
            // Read after Status reaches a logged-out state, to see which enum member caused it.
            get { return (Account.LOGOUTREASON)GetIntProperty(PROPKEY.ACCOUNT_LOGOUTREASON); }
        }

        public Account.COMMITSTATUS CommitStatus
        {
            get { return (Account.COMMITSTATUS)GetIntProperty(PROPKEY.ACCOUNT_COMMITSTATUS); }
        }

        public string SuggestedSkypename
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_SUGGESTED_SKYPENAME); }
        }

        public string SkypeoutBalanceCurrency
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_SKYPEOUT_BALANCE_CURRENCY); }
        }

        /// <summary>
        /// Returned as the raw integer. This class does not combine it with SkypeoutPrecision or
        /// the currency string, so any scaling is the caller's job.
        /// </summary>
        public uint SkypeoutBalance
        {
            get { return GetIntProperty(PROPKEY.ACCOUNT_SKYPEOUT_BALANCE); }
        }

        public uint SkypeoutPrecision
        {
            get { return GetIntProperty(PROPKEY.ACCOUNT_SKYPEOUT_PRECISION); }
        }

        /// <summary>
        /// Returned as the single string the native side stores. No splitting or parsing is done
        /// here.
        /// </summary>
        public string SkypeinNumbers
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_SKYPEIN_NUMBERS); }
        }

        public string Subscriptions
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_SUBSCRIPTIONS); }
        }

        public Account.CBLSYNCSTATUS CblSyncStatus
        {
            get { return (Account.CBLSYNCSTATUS)GetIntProperty(PROPKEY.ACCOUNT_CBLSYNCSTATUS); }
        }

        public string OfflineCallforward
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_OFFLINE_CALLFORWARD); }
        }

        public Account.CHATPOLICY ChatPolicy
        {
            get { return (Account.CHATPOLICY)GetIntProperty(PROPKEY.ACCOUNT_CHAT_POLICY); }
        }

        public Account.SKYPECALLPOLICY CyvotraCallPolicy
        {
            get { return (Account.SKYPECALLPOLICY)GetIntProperty(PROPKEY.ACCOUNT_CYVOTRA_CALL_POLICY); }
        }

        public Account.PSTNCALLPOLICY PstnCallPolicy
        {
            get { return (Account.PSTNCALLPOLICY)GetIntProperty(PROPKEY.ACCOUNT_PSTN_CALL_POLICY); }
        }

        public Account.AVATARPOLICY AvatarPolicy
        {
            get { return (Account.AVATARPOLICY)GetIntProperty(PROPKEY.ACCOUNT_AVATAR_POLICY); }
        }

        public Account.BUDDYCOUNTPOLICY BuddycountPolicy
        {
            get { return (Account.BUDDYCOUNTPOLICY)GetIntProperty(PROPKEY.ACCOUNT_BUDDYCOUNT_POLICY); }
        }

        public Account.TIMEZONEPOLICY TimezonePolicy
        {
            get { return (Account.TIMEZONEPOLICY)GetIntProperty(PROPKEY.ACCOUNT_TIMEZONE_POLICY); }
        }

        public Account.WEBPRESENCEPOLICY WebpresencePolicy
        {
            get { return (Account.WEBPRESENCEPOLICY)GetIntProperty(PROPKEY.ACCOUNT_WEBPRESENCE_POLICY); }
        }

        public Account.PHONENUMBERSPOLICY PhonenumbersPolicy
        {
            get { return (Account.PHONENUMBERSPOLICY)GetIntProperty(PROPKEY.ACCOUNT_PHONENUMBERS_POLICY); }
        }

        public Account.VOICEMAILPOLICY VoicemailPolicy
        {
            get { return (Account.VOICEMAILPOLICY)GetIntProperty(PROPKEY.ACCOUNT_VOICEMAIL_POLICY); }
        }

        public Account.AUTHREQUESTPOLICY AuthrequestPolicy
        {
            get { return (Account.AUTHREQUESTPOLICY)GetIntProperty(PROPKEY.ACCOUNT_AUTHREQUEST_POLICY); }
        }

        public Account.ADPOLICY AdPolicy
        {
            get { return (Account.ADPOLICY)GetIntProperty(PROPKEY.ACCOUNT_AD_POLICY); }
        }

        public string PartnerOptedout
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_PARTNER_OPTEDOUT); }
        }

        public string ServiceProviderInfo
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_SERVICE_PROVIDER_INFO); }
        }

        public uint RegistrationTimestamp
        {
            get { return GetIntProperty(PROPKEY.ACCOUNT_REGISTRATION_TIMESTAMP); }
        }

        public uint NrOfOtherInstances
        {
            get { return GetIntProperty(PROPKEY.ACCOUNT_NR_OF_OTHER_INSTANCES); }
        }

        public string PartnerChannelStatus
        {
            get { return GetStrProperty(PROPKEY.ACCOUNT_PARTNER_CHANNEL_STATUS); }
        }

        /// <summary>
        /// Kept as uint, unlike most status getters. Cast to XMPPSTATUS to compare against named
        /// states.
        /// </summary>
        public uint FlamingoXmppStatus
        {
            get { return GetIntProperty(PROPKEY.ACCOUNT_FLAMINGO_XMPP_STATUS); }
        }

        /// <summary>
        /// Also a raw uint. The only named value is
        /// FEDERATEDPRESENCEPOLICY.FEDERATED_DISABLE_FLAMINGO (1).
        /// </summary>
        public uint FederatedPresencePolicy
        {
            get { return GetIntProperty(PROPKEY.ACCOUNT_FEDERATED_PRESENCE_POLICY); }
        }

        public Contact.TYPE Type
        {
            // From here to the end of the property list, the getters use CONTACT_ keys on this
            // same account object, and the casts use Contact's enums.
            get { return (Contact.TYPE)GetIntProperty(PROPKEY.CONTACT_TYPE); }
        }

        public string Skypename
        {
            get { return GetStrProperty(PROPKEY.CONTACT_SKYPENAME); }
        }

        public string Pstnnumber
        {
            get { return GetStrProperty(PROPKEY.CONTACT_PSTNNUMBER); }
        }

        public string Fullname
        {
            get { return GetStrProperty(PROPKEY.CONTACT_FULLNAME); }
        }

        public uint Birthday
        {
            // Returned as the raw integer, with no date conversion in this class.
            get { return GetIntProperty(PROPKEY.CONTACT_BIRTHDAY); }
        }

        public uint Gender
        {
            get { return GetIntProperty(PROPKEY.CONTACT_GENDER); }
        }

        public string Languages
        {
            get { return GetStrProperty(PROPKEY.CONTACT_LANGUAGES); }
        }

        public string Country
        {
            get { return GetStrProperty(PROPKEY.CONTACT_COUNTRY); }
        }

        public string Province
        {
            get { return GetStrProperty(PROPKEY.CONTACT_PROVINCE); }
        }

        public string City
        {
            get { return GetStrProperty(PROPKEY.CONTACT_CITY); }
        }

        public string PhoneHome
        {
            get { return GetStrProperty(PROPKEY.CONTACT_PHONE_HOME); }
        }

        public string PhoneOffice
        {
            get { return GetStrProperty(PROPKEY.CONTACT_PHONE_OFFICE); }
        }

        public string PhoneMobile
        {
            get { return GetStrProperty(PROPKEY.CONTACT_PHONE_MOBILE); }
        }

        public string Emails
        {
            get { return GetStrProperty(PROPKEY.CONTACT_EMAILS); }
        }

        public string Homepage
        {
            get { return GetStrProperty(PROPKEY.CONTACT_HOMEPAGE); }
        }

        public string About
        {
            get { return GetStrProperty(PROPKEY.CONTACT_ABOUT); }
        }

        public uint ProfileTimestamp
        {
            get { return GetIntProperty(PROPKEY.CONTACT_PROFILE_TIMESTAMP); }
        }

        public string ReceivedAuthrequest
        {
            get { return GetStrProperty(PROPKEY.CONTACT_RECEIVED_AUTHREQUEST); }
        }

        public string Displayname
        {
            get { return GetStrProperty(PROPKEY.CONTACT_DISPLAYNAME); }
        }

        public bool Refreshing
        {
            // Any nonzero raw value reads as true. Only 0 gives false, so both 1 and 5 mean
            // refreshing.
            get { return (0 == GetIntProperty(PROPKEY.CONTACT_REFRESHING))?false:true; }
        }

        public Contact.AUTHLEVEL GivenAuthlevel
        {
            get { return (Contact.AUTHLEVEL)GetIntProperty(PROPKEY.CONTACT_GIVEN_AUTHLEVEL); }
        }

        public uint AuthreqTimestamp
        {
            get { return GetIntProperty(PROPKEY.CONTACT_AUTHREQ_TIMESTAMP); }
        }

        public string MoodText
        {
            get { return GetStrProperty(PROPKEY.CONTACT_MOOD_TEXT); }
        }

        public uint Timezone
        {
            get { return GetIntProperty(PROPKEY.CONTACT_TIMEZONE); }
        }

        public uint NrofAuthedBuddies
        {
            get { return GetIntProperty(PROPKEY.CONTACT_NROF_AUTHED_BUDDIES); }
        }

        public string Ipcountry
        {
            get { return GetStrProperty(PROPKEY.CONTACT_IPCOUNTRY); }
        }

        public string GivenDisplayname
        {
            get { return GetStrProperty(PROPKEY.CONTACT_GIVEN_DISPLAYNAME); }
        }

        public Contact.AVAILABILITY Availability
        {
            get { return (Contact.AVAILABILITY)GetIntProperty(PROPKEY.CONTACT_AVAILABILITY); }
        }

        public uint LastonlineTimestamp
        {
            get { return GetIntProperty(PROPKEY.CONTACT_LASTONLINE_TIMESTAMP); }
        }

        public byte[] Capabilities
        {
            // Binary properties come back as byte arrays from GetBinProperty, with no decoding
            // here.
            get { return GetBinProperty(PROPKEY.CONTACT_CAPABILITIES); }
        }

        public byte[] AvatarImage
        {
            get { return GetBinProperty(PROPKEY.CONTACT_AVATAR_IMAGE); }
        }

        public string AssignedSpeeddial
        {
            get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_SPEEDDIAL); }
        }

        public uint LastusedTimestamp
        {
            get { return GetIntProperty(PROPKEY.CONTACT_LASTUSED_TIMESTAMP); }
        }

        public uint AuthrequestCount
        {
            get { return GetIntProperty(PROPKEY.CONTACT_AUTHREQUEST_COUNT); }
        }

        public string AssignedComment
        {
            get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_COMMENT); }
        }

        public string Alertstring
        {
            get { return GetStrProperty(PROPKEY.CONTACT_ALERTSTRING); }
        }

        public uint AvatarTimestamp
        {
            get { return GetIntProperty(PROPKEY.CONTACT_AVATAR_TIMESTAMP); }
        }

        public uint MoodTimestamp
        {
            get { return GetIntProperty(PROPKEY.CONTACT_MOOD_TIMESTAMP); }
        }

        public string RichMoodText
        {
            get { return GetStrProperty(PROPKEY.CONTACT_RICH_MOOD_TEXT); }
        }


        // Method
        public void CancelServerCommit()
        {
            // From here on, each public method forwards its arguments to one numbered method on
            // m_NativeAccount. Enum and PROPKEY arguments are cast to uint on the way in.
            this.m_NativeAccount.CancelServerCommit34();
        }

        public void ChangePassword(string oldPassword, string newPassword, bool savePwd)
        {
            // Starts the change only. The outcome is read later through PwdChangeStatus.
            this.m_NativeAccount.ChangePassword21(oldPassword, newPassword, savePwd);
        }

        public void ChangePassword(string oldPassword, string newPassword)
        {
            // Default overload: savePwd is false, so the new password is not saved.
            ChangePassword(oldPassword, newPassword, false);
        }

        public void Delete()
        {
            this.m_NativeAccount.Delete22();
        }

        public void ExternalLoginResponse(byte[] response)
        {
            this.m_NativeAccount.ExternalLoginResponse26(response);
        }

        public Account.CAPABILITYSTATUS GetCapabilityStatus(Contact.CAPABILITY capability, out uint expiryTimestamp)
        {
            // The native integer is cast to CAPABILITYSTATUS without validation. expiryTimestamp
            // is whatever the native call writes.
            Account.CAPABILITYSTATUS ret = (Account.CAPABILITYSTATUS)this.m_NativeAccount.GetCapabilityStatus33((uint)capability, out expiryTimestamp);
            return ret;
        }

        public uint GetContactObjectID()
        {
            // Returns the native ID unchanged, with no lookup or wrapping into a managed object.
            uint ret = this.m_NativeAccount.GetContactObjectID24();
            return ret;
        }

        public string GetDBPath()
        {
            // A null string from the native call becomes an empty string, so callers never get
            // null here. The same null-coalescing is used by the other string-returning methods
            // below.
            string ret = this.m_NativeAccount.GetDBPath27() ?? string.Empty;
            return ret;
        }

        public string GetPartnerChannelStatus()
        {
            string ret = this.m_NativeAccount.GetPartnerChannelStatus11() ?? string.Empty;
            return ret;
        }

        public string GetSkypenameHash()
        {
            string ret = this.m_NativeAccount.GetSkypenameHash29() ?? string.Empty;
            return ret;
        }

        public Account.STATUS GetStatusWithProgress(out uint progress)
        {
            // Returns the state as an enum and the progress through the out parameter, both from
            // one native call, so the two values describe the same moment.
            Account.STATUS ret = (Account.STATUS)this.m_NativeAccount.GetStatusWithProgress28(out progress);
            return ret;
        }

        public void GetSubscriptionInfo(out string[] name, out uint[] endtime, out uint[] status, out uint[] package_type, out uint[] service_type)
        {
            // The five out arrays are filled by the native call and passed back untouched. Their
            // element types are uint, not the subscription enums.
            this.m_NativeAccount.GetSubscriptionInfo19(out name, out endtime, out status, out package_type, out service_type);
        }

        public string GetVerifiedCompany()
        {
            string ret = this.m_NativeAccount.GetVerifiedCompany32() ?? string.Empty;
            return ret;
        }

        public string GetVerifiedEmail()
        {
            string ret = this.m_NativeAccount.GetVerifiedEmail7() ?? string.Empty;
            return ret;
        }

        public void Login(Contact.AVAILABILITY setAvailabilityTo)
        {
            // The availability enum is cast to uint for the native call.
            this.m_NativeAccount.Login18((uint)setAvailabilityTo);
        }

        public void Login()
        {
            // With no argument, logs in with Contact.AVAILABILITY.UNKNOWN.
            Login(Contact.AVAILABILITY.UNKNOWN);
        }

        public void LoginWithOAuth(uint partner_id, string accessToken, string refreshToken, bool saveDataLocally)
        {
            // The full overload. The shorter ones below default refreshToken to "" and
            // saveDataLocally to true.
            this.m_NativeAccount.LoginWithOAuth10(partner_id, accessToken, refreshToken, saveDataLocally);
        }

        public void LoginWithOAuth(uint partner_id, string accessToken)
        {
            // Passes an empty refresh token and saveDataLocally true.
            LoginWithOAuth(partner_id, accessToken, "", true);
        }

        public void LoginWithOAuth(uint partner_id, string accessToken, string refreshToken)
        {
            // Keeps the given refresh token and still forces saveDataLocally to true.
            LoginWithOAuth(partner_id, accessToken, refreshToken, true);
        }

        public void LoginWithPassword(string password, bool savePwd, bool saveDataLocally)
        {
            // The full overload that the two shorter LoginWithPassword forms call.
            this.m_NativeAccount.LoginWithPassword14(password, savePwd, saveDataLocally);
        }

        public void LoginWithPassword(string password)
        {
            // Defaults: do not save the password, but save data locally.
            LoginWithPassword(password, false, true);
        }

        public void LoginWithPassword(string password, bool savePwd)
        {
            // Only saveDataLocally is defaulted, to true.
            LoginWithPassword(password, savePwd, true);
        }

        public void Logout(bool clearSavedPwd)
        {
            // The flag decides whether the saved password is cleared as part of logging out.
            this.m_NativeAccount.Logout31(clearSavedPwd);
        }

        public void Logout()
        {
            // Logs out without clearing a saved password.
            Logout(false);
        }

        public void ReconnectXMPP()
        {
            this.m_NativeAccount.ReconnectXMPP15();
        }

        public void Register(string password, bool savePwd, bool saveDataLocally, string email, bool allowSpam)
        {
            // The full overload. The four shorter ones default savePwd to false, saveDataLocally
            // to true, email to "" and allowSpam to false, in that order.
            this.m_NativeAccount.Register6(password, savePwd, saveDataLocally, email, allowSpam);
        }

        public void Register(string password)
        {
            // Example: Register("x") becomes Register("x", false, true, "", false).
            Register(password, false, true, "", false);
        }

        public void Register(string password, bool savePwd)
        {
            Register(password, savePwd, true, "", false);
        }

        public void Register(string password, bool savePwd, bool saveDataLocally)
        {
            Register(password, savePwd, saveDataLocally, "", false);
        }

        public void Register(string password, bool savePwd, bool saveDataLocally, string email)
        {
            // Only allowSpam is defaulted here, to false.
            Register(password, savePwd, saveDataLocally, email, false);
        }

        public void SetAvailability(Contact.AVAILABILITY availability)
        {
            // The availability enum is cast to uint for the native call.
            this.m_NativeAccount.SetAvailability16((uint)availability);
        }

        public bool SetBinProperty(PROPKEY propKey, byte[] value)
        {
            // The bool reports success as given by the native call; it is not checked here. The
            // same applies to the other Set methods below.
            bool ret = this.m_NativeAccount.SetBinProperty20((uint)propKey, value);
            return ret;
        }

        public bool SetIntProperty(PROPKEY propKey, uint value)
        {
            // Writes locally through the native object. The Serverside variants below call
            // separate native methods.
            bool ret = this.m_NativeAccount.SetIntProperty30((uint)propKey, value);
            return ret;
        }

        public void SetPasswordSaved(bool savePwd)
        {
            this.m_NativeAccount.SetPasswordSaved17(savePwd);
        }

        public bool SetProfileAttachment(string attachmentID, byte[] attachment)
        {
            // The attachment ID and bytes are passed through without validation.
            bool ret = this.m_NativeAccount.SetProfileAttachment8(attachmentID, attachment);
            return ret;
        }

        public bool SetServersideIntProperty(PROPKEY propKey, uint value)
        {
            // Server-side counterpart of SetIntProperty, using the same PROPKEY cast to uint.
            bool ret = this.m_NativeAccount.SetServersideIntProperty13((uint)propKey, value);
            return ret;
        }

        public bool SetServersideStrProperty(PROPKEY propKey, string value)
        {
            // Server-side counterpart of SetStrProperty.
            bool ret = this.m_NativeAccount.SetServersideStrProperty9((uint)propKey, value);
            return ret;
        }

        public void SetStandby(bool standby)
        {
            // Forwards the flag directly to the native object.
            this.m_NativeAccount.SetStandby12(standby);
        }

        public bool SetStrProperty(PROPKEY propKey, string value)
        {
            bool ret = this.m_NativeAccount.SetStrProperty25((uint)propKey, value);
            return ret;
        }

        public void SetUIVersion(string uiVersionString)
        {
            // The version string is passed through unchanged.
            this.m_NativeAccount.SetUIVersion23(uiVersionString);
        }
    }

    /// <summary>
    /// Follows the same wrapping pattern as Account, with no properties or methods of its own
    /// beyond access to the native object.
    /// </summary>
    public class ContentItem : ObjectInterface
    {
        internal SkyLibInterop.IContentItem m_NativeContentItem = null;
        internal SkyLibInterop.IContentItem NativeContentItem
        {
            get { return m_NativeContentItem; }
        }

        /// <summary>
        /// The factory result goes to the base constructor before the body runs.
        /// </summary>
        public ContentItem()
            : base(Utility.cyvotraFactory.ContentItem91())
        {
            // As with Account, this field is null if the native object is not an IContentItem.
            m_NativeContentItem = NativeObject as SkyLibInterop.IContentItem;
        }
    }
}
