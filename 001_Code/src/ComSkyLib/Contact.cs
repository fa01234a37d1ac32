/*
 * Wraps a native contact object so managed callers can read its profile and status values and run
 * contact actions on it. The constructor gets a new native object from the shared factory and
 * keeps a typed IContact reference to it. Read-only properties pass a PROPKEY to the inherited
 * string, integer or binary getters and cast or convert the result. Action methods forward their
 * arguments to the matching IContact call and return its result unchanged; only GetIdentity,
 * GetVerifiedCompany and GetVerifiedEmail turn a null string into String.Empty. Convenience
 * overloads fill in fixed defaults and then call the full overload.
 */
using System;
using SkyLib = SkyLibInterop;

namespace ComSkyLib
{
    /// <summary>
    /// Property reads go through the ObjectInterface getters. Method calls go straight to
    /// m_NativeContact.
    /// </summary>
    public class Contact : ObjectInterface
    {
        /// <summary>
        /// Values run 0, 1 and 2 in declaration order, matching the number that GetCapabilityStatus
        /// casts from the native result.
        /// </summary>
        public enum CAPABILITYSTATUS
        {
            NO_CAPABILITY,
            CAPABILITY_MIXED,
            CAPABILITY_EXISTS,
        };
        /// <summary>
        /// Members are listed out of numeric order, so each value is explicit. No member has the
        /// value 19. A raw native value of 19 still casts without error but matches no name, so
        /// Enum.IsDefined returns false for it.
        /// </summary>
        public enum AVAILABILITY
        {
            UNKNOWN = 0,
            PENDINGAUTH = 8,
            BLOCKED = 9,
            BLOCKED_SKYPEOUT = 11,
            SKYPEOUT = 10,
            OFFLINE = 1,
            OFFLINE_BUT_VM_ABLE = 12,
            OFFLINE_BUT_CF_ABLE = 13,
            ONLINE = 2,
            AWAY = 3,
            NOT_AVAILABLE = 4,
            DO_NOT_DISTURB = 5,
            CYVOTRA_ME = 7,
            INVISIBLE = 6,
            CONNECTING = 14,
            ONLINE_FROM_MOBILE = 15,
            AWAY_FROM_MOBILE = 16,
            NOT_AVAILABLE_FROM_MOBILE = 17,
            DO_NOT_DISTURB_FROM_MOBILE = 18,
            CYVOTRA_ME_FROM_MOBILE = 20,
        };
        /// <summary>
        /// Implicit values run from UNRECOGNIZED = 0 to PASSPORT = 8. Both Type and GetContactType
        /// cast a native integer to this enum.
        /// </summary>
        public enum TYPE
        {
            UNRECOGNIZED,
            CYVOTRA,
            PSTN,
            EMERGENCY_PSTN,
            FREE_PSTN,
            UNDISCLOSED_PSTN,
            EXTERNAL,
            XMPP,
            PASSPORT,
        };
        public enum AUTHLEVEL
        {
            NONE,
            AUTHORIZED_BY_ME,
            BLOCKED_BY_ME,
        };
        /// <summary>
        /// SEND_VERIFIED_COMPANY takes the next value, 2. The two values use separate bits, so
        /// OR-ing them gives 3. SendAuthRequest takes its extras as a plain uint, so callers must
        /// cast these values themselves.
        /// </summary>
        public enum EXTRA_AUTHREQ_FIELDS
        {
            SEND_VERIFIED_EMAIL = 1,
            SEND_VERIFIED_COMPANY,
        };
        /// <summary>
        /// The position in the list is the number sent to the native side. For example,
        /// (uint)CAPABILITY_VIDEO is 5 and CAPABILITY_PUBLIC_CONTACT is 14.
        /// </summary>
        public enum CAPABILITY
        {
            CAPABILITY_VOICEMAIL,
            CAPABILITY_SKYPEOUT,
            CAPABILITY_SKYPEIN,
            CAPABILITY_CAN_BE_SENT_VM,
            CAPABILITY_CALL_FORWARD,
            CAPABILITY_VIDEO,
            CAPABILITY_TEXT,
            CAPABILITY_SERVICE_PROVIDER,
            CAPABILITY_LARGE_CONFERENCE,
            CAPABILITY_COMMERCIAL_CONTACT,
            CAPABILITY_PSTN_TRANSFER,
            CAPABILITY_TEXT_EVER,
            CAPABILITY_VOICE_EVER,
            CAPABILITY_MOBILE_DEVICE,
            CAPABILITY_PUBLIC_CONTACT
        };



        /// <summary>
        /// Holds the same object as the inherited NativeObject, typed as IContact. The internal
        /// accessor lets other wrappers in this assembly reach it.
        /// </summary>
        internal SkyLibInterop.IContact m_NativeContact;
        internal SkyLibInterop.IContact NativeContact { get { return m_NativeContact; } }
        public Contact() : base(Utility.cyvotraFactory.Contact63())
        {
            // The "as" cast gives null if the factory object does not implement IContact. Every
            // action method below dereferences this field, so they all depend on it being
            // non-null.
            m_NativeContact = NativeObject as SkyLibInterop.IContact;
        }
        /// <summary>
        /// Reads the cached property value. GetContactType asks the native object directly, and
        /// both results are cast to the same enum.
        /// </summary>
        public TYPE Type { get { return (TYPE) GetIntProperty(PROPKEY.CONTACT_TYPE); }      }


        public string Skypename { get { return GetStrProperty(PROPKEY.CONTACT_SKYPENAME); }      }
        public string Pstnnumber { get { return GetStrProperty(PROPKEY.CONTACT_PSTNNUMBER); }      }
        public string Fullname { get { return GetStrProperty(PROPKEY.CONTACT_FULLNAME); }      }
        /// <summary>
        /// Birthday and Gender are returned as the raw native integers, with no conversion.
        /// </summary>
        public uint Birthday { get { return GetIntProperty(PROPKEY.CONTACT_BIRTHDAY); }      }
        public uint Gender { get { return GetIntProperty(PROPKEY.CONTACT_GENDER); }      }
        public string Languages { get { return GetStrProperty(PROPKEY.CONTACT_LANGUAGES); }      }
        public string Country { get { return GetStrProperty(PROPKEY.CONTACT_COUNTRY); }      }
        public string Province { get { return GetStrProperty(PROPKEY.CONTACT_PROVINCE); }      }
        public string City { get { return GetStrProperty(PROPKEY.CONTACT_CITY); }      }
        public string PhoneHome { get { return GetStrProperty(PROPKEY.CONTACT_PHONE_HOME); }      }
        public string PhoneOffice { get { return GetStrProperty(PROPKEY.CONTACT_PHONE_OFFICE); }      }
        public string PhoneMobile { get { return GetStrProperty(PROPKEY.CONTACT_PHONE_MOBILE); }      }
        public string Emails { get { return GetStrProperty(PROPKEY.CONTACT_EMAILS); }      }
        public string Homepage { get { return GetStrProperty(PROPKEY.CONTACT_HOMEPAGE); }      }
        public string About { get { return GetStrProperty(PROPKEY.CONTACT_ABOUT); }      }
        /// <summary>
        /// Binary properties come back as byte arrays from GetBinProperty. Capabilities below is
        /// read the same way.
        /// </summary>
        public byte[] AvatarImage { get { return GetBinProperty(PROPKEY.CONTACT_AVATAR_IMAGE); } }
        public string MoodText { get { return GetStrProperty(PROPKEY.CONTACT_MOOD_TEXT); } }
        public string RichMoodText { get { return GetStrProperty(PROPKEY.CONTACT_RICH_MOOD_TEXT); } }
        /// <summary>
        /// Timezone and the timestamp properties below are returned as raw uint values, with no
        /// date or offset conversion.
        /// </summary>
        public uint Timezone { get { return GetIntProperty(PROPKEY.CONTACT_TIMEZONE); } }
        public byte[] Capabilities { get { return GetBinProperty(PROPKEY.CONTACT_CAPABILITIES); } }
        public uint ProfileTimestamp { get { return GetIntProperty(PROPKEY.CONTACT_PROFILE_TIMESTAMP); } }
        public uint NrofAuthedBuddies { get { return GetIntProperty(PROPKEY.CONTACT_NROF_AUTHED_BUDDIES); } }
        public string Ipcountry { get { return GetStrProperty(PROPKEY.CONTACT_IPCOUNTRY); } }
        public uint AvatarTimestamp  {get {return GetIntProperty(PROPKEY.CONTACT_AVATAR_TIMESTAMP); } }
        public uint MoodTimestamp { get { return GetIntProperty(PROPKEY.CONTACT_MOOD_TIMESTAMP); } }
        public string ReceivedAuthrequest { get { return GetStrProperty(PROPKEY.CONTACT_RECEIVED_AUTHREQUEST); } }
        public uint AuthreqTimestamp { get { return GetIntProperty(PROPKEY.CONTACT_AUTHREQ_TIMESTAMP); } }
        public uint LastonlineTimestamp { get { return GetIntProperty(PROPKEY.CONTACT_LASTONLINE_TIMESTAMP); } }
        /// <summary>
        /// The cast does no range check. A raw value outside the listed members produces an unnamed
        /// AVAILABILITY value instead of an error.
        /// </summary>
        public AVAILABILITY Availability { get { return (AVAILABILITY) GetIntProperty(PROPKEY.CONTACT_AVAILABILITY); } }
        public string Displayname { get { return GetStrProperty(PROPKEY.CONTACT_DISPLAYNAME); } }
        /// <summary>
        /// Any nonzero native value counts as true. For example, both 1 and 7 give true and only 0
        /// gives false.
        /// </summary>
        public bool Refreshing { get { return GetIntProperty(PROPKEY.CONTACT_REFRESHING) != 0; } }
        public AUTHLEVEL GivenAuthlevel { get { return (AUTHLEVEL) GetIntProperty(PROPKEY.CONTACT_GIVEN_AUTHLEVEL); } }
        public string GivenDisplayname { get { return GetStrProperty(PROPKEY.CONTACT_GIVEN_DISPLAYNAME); } }
        public string AssignedSpeeddial { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_SPEEDDIAL); } }
        public string AssignedComment { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_COMMENT); } }
        public string Alertstring { get { return GetStrProperty(PROPKEY.CONTACT_ALERTSTRING); } }
        public uint LastusedTimestamp { get { return GetIntProperty(PROPKEY.CONTACT_LASTUSED_TIMESTAMP); } }
        public uint AuthrequestCount { get { return GetIntProperty(PROPKEY.CONTACT_AUTHREQUEST_COUNT); } }
        public string AssignedPhone1 { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_PHONE1); } }
        public string AssignedPhone1Label { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_PHONE1_LABEL); } }
        public string AssignedPhone2 { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_PHONE2); } }
        public string AssignedPhone2Label { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_PHONE2_LABEL); } }
        public string AssignedPhone3 { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_PHONE3); } }
        public string AssignedPhone3Label { get { return GetStrProperty(PROPKEY.CONTACT_ASSIGNED_PHONE3_LABEL); } }
        public uint PopularityOrd { get { return GetIntProperty(PROPKEY.CONTACT_POPULARITY_ORD); } }
        public bool AssignSpeedDial(string dial)
        {
            // The speed-dial string is passed through without any check here.
            bool result = m_NativeContact.AssignSpeedDial59(dial);
            return result;
        }

        /// <summary>
        /// Takes an object ID, not a Contact wrapper. The native side resolves the ID.
        /// </summary>
        public bool CopyLocalDataFrom(uint fromContactObjectID)
        {
            bool result = m_NativeContact.CopyLocalDataFrom41(fromContactObjectID);
            return result;
        }
        
        /// <summary>
        /// The native call fills the caller's array through the out parameter. The bool result is
        /// returned alongside it.
        /// </summary>
        public bool GetAvatar(out byte[] avatar)
        {
            bool result = m_NativeContact.GetAvatar49(out avatar);
            return result;
        }
        
        public CAPABILITYSTATUS GetCapabilityStatus(CAPABILITY capability, bool queryServer)
        {
            // The enum is widened to uint for the call, and the native uint is narrowed back to
            // CAPABILITYSTATUS. For example, a returned 2 becomes CAPABILITY_EXISTS.
            CAPABILITYSTATUS result = (CAPABILITYSTATUS) m_NativeContact.GetCapabilityStatus58((uint) capability, queryServer);
            return result;
        }
        /// <summary>
        /// Passes queryServer = false to the full overload.
        /// </summary>
        public CAPABILITYSTATUS GetCapabilityStatus(CAPABILITY capability)
        {
            return GetCapabilityStatus(capability, false);
        }
        public string GetIdentity()
        {
            // A null native identity becomes String.Empty, so callers never get null from this
            // method.
            string result = m_NativeContact.GetIdentity53() ?? String.Empty;
            return result;
        }
        
        /// <summary>
        /// The versions array is whatever the native call assigns to the out parameter.
        /// </summary>
        public void GetKnownRemoteVersions(out string[] versions)
        {
            m_NativeContact.GetKnownRemoteVersions50(out versions);
        }
        
        public bool GetProfileAttachment(string attachmentID, out byte[] attachment)
        {
            bool result = m_NativeContact.GetProfileAttachment46(attachmentID, out attachment);
            return result;
        }
        
        public TYPE GetContactType()
        {
            TYPE result = (TYPE) m_NativeContact.GetContactType57();
            return result;
        }
        
        /// <summary>
        /// Masters and servants are returned as object IDs, not wrappers. Callers must resolve the
        /// IDs themselves.
        /// </summary>
        public void GetUnifiedMasters(out uint[] masterObjectIDList)
        {
            m_NativeContact.GetUnifiedMasters52(out masterObjectIDList);
        }
        
        public void GetUnifiedServants(out uint[] servantObjectIDList)
        {
            m_NativeContact.GetUnifiedServants48(out servantObjectIDList);
        }
        
        public string GetVerifiedCompany()
        {
            // GetVerifiedCompany and GetVerifiedEmail below also map a null native result to
            // String.Empty.
            string result = m_NativeContact.GetVerifiedCompany39() ?? String.Empty;
            return result;
        }
        
        public string GetVerifiedEmail()
        {
            string result = m_NativeContact.GetVerifiedEmail43() ?? String.Empty;
            return result;
        }
        
        public bool GiveDisplayName(string name)
        {
            bool result = m_NativeContact.GiveDisplayName62(name);
            return result;
        }
        
        public bool HasAuthorizedMe()
        {
            bool result = m_NativeContact.HasAuthorizedMe47();
            return result;
        }
        
        public bool HasCapability(CAPABILITY capability, bool queryServer)
        {
            bool result = m_NativeContact.HasCapability61((uint) capability, queryServer);
            return result;
        }
        
        /// <summary>
        /// Passes queryServer = false to the full overload, as the single-argument
        /// GetCapabilityStatus does.
        /// </summary>
        public bool HasCapability(CAPABILITY capability)
        {
            return HasCapability(capability, false);
        }
        
        public bool IgnoreAuthRequest()
        {
            bool result = m_NativeContact.IgnoreAuthRequest42();
            return result;
        }
        
        /// <summary>
        /// Takes the group's object ID, like CopyLocalDataFrom.
        /// </summary>
        public bool IsMemberOf(uint groupObjectID)
        {
            bool result = m_NativeContact.IsMemberOf60(groupObjectID);
            return result;
        }
        
        public bool IsMemberOfHardwiredGroup(ContactGroup.TYPE groupType)
        {
            // The group enum's underlying number is what reaches the native side.
            bool result = m_NativeContact.IsMemberOfHardwiredGroup56((uint) groupType);
            return result;
        }
        
        /// <summary>
        /// Passes the wrapper's internal m_NativeConversation field by reference, so the native
        /// call can set the field inside the caller's Conversation. Because of that field access,
        /// conversation must not be null.
        /// </summary>
        public bool OpenConversation(ref Conversation conversation)
        {
            bool result = m_NativeContact.OpenConversation40(ref conversation.m_NativeConversation);
            return result;
        }
        
        public void RefreshProfile()
        {
            m_NativeContact.RefreshProfile54();
        }
        
        /// <summary>
        /// The extras bitmask is forwarded unchanged. Any value outside EXTRA_AUTHREQ_FIELDS is
        /// passed through as-is.
        /// </summary>
        public bool SendAuthRequest(string message, uint extras_bitmask)
        {
            bool result = m_NativeContact.SendAuthRequest51(message, extras_bitmask);
            return result;
        }
        
        /// <summary>
        /// Calls the full overload with extras 0, so no extra fields are requested.
        /// </summary>
        public bool SendAuthRequest(string message)
        {
            return SendAuthRequest(message, 0);
        }
        
        public bool SetBlocked(bool blocked, bool abuse)
        {
            bool result = m_NativeContact.SetBlocked45(blocked, abuse);
            return result;
        }
        
        public bool SetBlocked(bool blocked)
        {
            // Calls the full overload with abuse = false.
            return SetBlocked(blocked, false);
        }
        
        public bool SetBuddyStatus(bool isMyBuddy, bool syncAuth)
        {
            bool result = m_NativeContact.SetBuddyStatus55(isMyBuddy, syncAuth);
            return result;
        }
        
        public bool SetBuddyStatus(bool isMyBuddy)
        {
            // Defaults syncAuth to true, unlike the other convenience overloads, which all default
            // their flag to false.
            return SetBuddyStatus(isMyBuddy, true);
        }
        
        /// <summary>
        /// The label, number and slot index are all forwarded unchanged. No range check on num
        /// happens here.
        /// </summary>
        public bool SetPhoneNumber(uint num, string label, string number)
        {
            bool result = m_NativeContact.SetPhoneNumber44(num, label, number);
            return result;
        }
    }

}
