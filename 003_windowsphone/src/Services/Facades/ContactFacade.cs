/*
 * Wraps one library Contact, exposing its profile fields, availability and capabilities and
 * forwarding buddy, block and authorization-request calls. The constructor hooks the contact's
 * property-change event and registers the unhook for Dispose. Each change is re-raised as
 * ContactPropertyChanged, with the library's property key cast to ContactPart. The nested enums
 * are cast to and from library enums by number, so their values must track the library's. When the
 * contact's own number field is empty, the phone getters fall back to its three assigned phone
 * slots, matched by their text labels.
 */
using Cyvotra.Events;
using Cyvotra.Services.Interfaces;
using Cyvotra.Common;
using ComSkyLib;
using System;

namespace Cyvotra.Services.Facades
{
    public sealed class ContactFacade : IContactFacade
    {
        #region Enums
        /// <summary>
        /// Values are library property keys: Contact_PropertyChanged casts the raw key straight to
        /// this enum, so a key with no member here arrives as an unnamed numeric value.
        /// </summary>
        public enum ContactPart
        {
            CyvotraName = 16,
            FullName = 20,
            PstnNumber = 24,
            Birthday = 29,
            Gender = 33,
            Languages = 36,
            Country = 40,
            Province = 44,
            City = 48,
            PhoneHome = 52,
            PhoneOffice = 56,
            PhoneMobile = 60,
            Emails = 64,
            HomePage = 68,
            About = 72,
            ProfileTimestamp = 77,
            ReceivedAuthorizationRequest = 80,
            DisplayName = 84,
            Refreshing = 89,
            ProfileAttachments = 91,
            GivenAuthorizationLevel = 93,
            Aliases = 96,
            AuthorizationRequiredTimestamp = 101,
            MoodText = 104,
            TimeZone = 109,
            NrofAuthorizedBuddies = 113,
            IpCountry = 116,
            GivenDisplayName = 132,
            Availability = 137,
            LastOnlineTimestamp = 141,
            Capabilities = 146,
            AvatarImage = 150,
            AssignedSpeedDial = 152,
            LastUsedTimestamp = 157,
        }

        /// <summary>
        /// Cast directly to Contact.CAPABILITY in GetCapabilityStatus, so these numbers must match
        /// the library's.
        /// </summary>
        public enum Capability
        {
            Voicemail = 0,
            Skypeout = 1,
            Skypein = 2,
            CanBeSentVoicemail = 3,
            CallForward = 4,
            Video = 5,
            Text = 6,
            ServiceProvider = 7,
            LargeConference = 8,
            CommercialContact = 9,
            PstnTransfer = 10,
            TextEver = 11,
            VoiceEver = 12,
            MobileDevice = 13,
            PublicContact = 14,
        }

        /// <summary>
        /// Implicit numbering gives 0, 1 and 2, and the library's result is cast to this enum by
        /// number.
        /// </summary>
        public enum CapabilityStatus
        {
            NoCapability = 0,
            CapabilityMixed,
            CapabilityExists
        }

        /// <summary>
        /// Cast both ways with Contact.AVAILABILITY, here and in AccountFacade; 19 has no member,
        /// and any unlisted number from the library still casts but carries no name.
        /// </summary>
        public enum ContactAvailability
        {
            Unknown,                    // 0
            Offline,                    // 1
            Online,                     // 2
            Away,                       // 3
            NotAvailable,               // 4
            DoNotDisturb,               // 5
            Invisible,                  // 6
            CyvotraMe,                    // 7
            PendingAuthorization,       // 8
            Blocked,                    // 9
            CyvotraOut,                   // 10
            BlockedCyvotraOut,            // 11
            OfflineButVoicemailAble,    // 12
            OfflineButCfAble,           // 13
            Connecting,                 // 14
            OnlineFromMobile,          // 15
            AwayFromMobile,            // 16
            NotAvailableFromMobile,    // 17
            DoNotDisturbFromMobile,    // 18
            CyvotraMeFromMobile = 20     // 20
        }
        #endregion

        #region Instance fields
        private readonly Contact contact;
        /// <summary>
        /// Starts with an empty delegate so it can be raised without a null check.
        /// </summary>
        private event EventHandler<ContactsPropertyChangedEventArgs> contactPropertyChanged = delegate { };
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactFacade");
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        #endregion

        #region Constructor
        public ContactFacade(Contact contact)
        {
            VerifyArgument.IsNotNull(contact, "contact");
            this.contact = contact;
            // The subscription lasts until Dispose runs the unhook registered below.
            this.contact.PropertyChangeEvent += Contact_PropertyChanged;

            delegatedDisposables.Add(() => this.contact.PropertyChangeEvent -= Contact_PropertyChanged);
            
        }
        #endregion

        #region Properties
        public byte[] AvatarImage
        {
            get
            {
                return contact.AvatarImage;
            }
        }

        public string About
        {
            get { return contact.About.AsCheckedProperty(); }
        }

        public uint Oid
        {
            get { return contact.GetObjectID(); }
        }

        public string PstnNumber
        {
            get { return contact.Pstnnumber.AsCheckedProperty(); }
        }

        public string DisplayName
        {
            get { return contact.Displayname.AsCheckedProperty(); }
            // Setting goes through GiveDisplayName, while reading returns the contact's display
            // name field.
            set { contact.GiveDisplayName(value); }
        }

        public string MoodText
        {
            get { return contact.MoodText.AsCheckedProperty(); }
        }

        public ContactType Type
        {
            get { return (ContactType)contact.Type; }
        }

        public string CyvotraName
        {
            get { return contact.Skypename.AsCheckedProperty(); }
        }

        public uint Gender
        {
            get { return contact.Gender; }
        }

        public ContactAvailability Availability
        {
            get { return (ContactAvailability)contact.Availability; }
        }

        public string City
        {
            get { return contact.City.AsCheckedProperty(); }
        }

        public string Country
        {
            get { return contact.Country.AsCheckedProperty(); }
        }

        public string Province
        {
            get { return contact.Province.AsCheckedProperty(); }
        }

        public string Languages
        {
            get { return contact.Languages.AsCheckedProperty(); }
        }

        public string PhoneMobile
        {
            get
            {
                // Falls back to the assigned slot labeled Mobile only when the own field is empty
                // and the contact is not PSTN; PSTN contacts always return their own field, even
                // when it is empty.
                return string.IsNullOrEmpty(contact.PhoneMobile) && contact.Type != Contact.TYPE.PSTN ? GetPhoneNumberByType(ContactPhoneNumberType.Mobile) : contact.PhoneMobile.AsCheckedProperty();
            }
            set
            {
                // Writes assigned slot 3 with label "3"; the Home and Office setters use slots 1
                // and 2 with labels "1" and "2" in the same way.
                contact.SetPhoneNumber(3, "3", value);
            }
        }

        public string PhoneHome
        {
            get
            {
                return string.IsNullOrEmpty(contact.PhoneHome) && contact.Type != Contact.TYPE.PSTN ? GetPhoneNumberByType(ContactPhoneNumberType.Home) : contact.PhoneHome.AsCheckedProperty();
            }
            set
            {
                contact.SetPhoneNumber(1, "1", value);
            }
        }

        public string PhoneOffice
        {
            get
            {
                return string.IsNullOrEmpty(contact.PhoneOffice) && contact.Type != Contact.TYPE.PSTN ? GetPhoneNumberByType(ContactPhoneNumberType.Office) : contact.PhoneOffice.AsCheckedProperty();
            }
            set
            {
                contact.SetPhoneNumber(2, "2", value);
            }
        }

        public uint ObjectId
        {
            get { return contact.GetObjectID(); }
        }

        public string Homepage
        {
            get { return contact.Homepage.AsCheckedProperty(); }
        }

        public object Birthday
        {
            // Returns the library's raw value boxed, with no date conversion.
            get { return contact.Birthday; }
        }

        #endregion
        #region Events
        public event EventHandler<ContactsPropertyChangedEventArgs> ContactPropertyChanged
        {
            add { contactPropertyChanged += value; }
            remove { contactPropertyChanged -= value; }
        }
        #endregion

        #region Method
        public string GetIdentity()
        {
            return contact.GetIdentity();
        }

        public CapabilityStatus GetCapabilityStatus(Capability capability, bool queryServer)
        {
            return (CapabilityStatus)contact.GetCapabilityStatus((Contact.CAPABILITY)capability, queryServer);
        }

        /// <summary>
        /// The facade's group type is cast by number to ContactGroup.TYPE.
        /// </summary>
        public bool IsMemberOfHardwiredGroup(ContactGroupFacade.Type type)
        {
            return contact.IsMemberOfHardwiredGroup((ContactGroup.TYPE)type);
        }
        public byte[] GetProfileAttachment(string attachmentID)
        {
            byte[] avatarData = null;
            contact.GetProfileAttachment(attachmentID, out avatarData);
            return avatarData;
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Common.DebugHelper.TraceEnter();
            // The cleanups, here only the event unhook, run when the guard allows disposal.
            if (disposeGuard.CanDispose)
            {
                delegatedDisposables.Dispose();
            }
            Common.DebugHelper.TraceExit();
           
        }

        #endregion
        #region Adding for Contact Details 
        public bool SetBuddyStatus(bool isBuddy)
        {
            return contact.SetBuddyStatus(isBuddy);
        }

        public void IgnoreAuthRequest()
        {
            contact.IgnoreAuthRequest();
        }

        public void SetBlocked(bool block)
        {
            contact.SetBlocked(block);
        }

        public DateTime GetAuthReqMessageTimeStamp()
        {
            // The stored value is a Unix timestamp, converted to DateTime on each call.
            return contact.AuthreqTimestamp.UnixTimestampToDateTime();
        }
        public string GetAuthReqMessage()
        {
            return contact.ReceivedAuthrequest;
        }

        public bool SendAuthRequest(string message)
        {
            return contact.SendAuthRequest(message);
        }

        public void CopyLocalDataFrom(uint contactObjectId)
        {
            contact.CopyLocalDataFrom(contactObjectId);
        }

        public ContactPhoneNumberType PhoneNumberType
        {
            get
            {
                int label;
                // Reads slot 1's label: a number from 0 to 3 becomes that type, so "2" gives
                // (ContactPhoneNumberType)2; out-of-range labels such as "7" and non-numeric
                // labels give Home.
                if (int.TryParse(contact.AssignedPhone1Label, out label))
                {
                    if (label < 0 || label > 3)
                        return ContactPhoneNumberType.Home;
                    return (ContactPhoneNumberType)label;
                }
                return ContactPhoneNumberType.Home;
            }
            set
            {
                // Rewrites only slot 1's label and keeps its number; a null number is passed as an
                // empty string.
                contact.SetPhoneNumber(1, ((int)value).ToString(), contact.AssignedPhone1 ?? "");
            }
        }

        private string GetPhoneNumberByType(ContactPhoneNumberType type)
        {
            // Slots are checked in the order 1, 2, 3 and the first matching label wins, so when
            // two slots share a label the lower slot's number is returned; no match returns an
            // empty string.
            if (contact.AssignedPhone1Label == ((int)type).ToString())
                return contact.AssignedPhone1;
            else if (contact.AssignedPhone2Label == ((int)type).ToString())
                return contact.AssignedPhone2;
            else if (contact.AssignedPhone3Label == ((int)type).ToString())
                return contact.AssignedPhone3;
            return "";
        }

        #endregion

        private void Contact_PropertyChanged(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
        {
            try
            {
                // Each change is forwarded with only the property key, cast to ContactPart.
                contactPropertyChanged(this, new ContactsPropertyChangedEventArgs { ContactPart = (ContactPart)e.propKey });
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so it still reaches the library's event
                // dispatch.
                Common.ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
        }
    }
}
