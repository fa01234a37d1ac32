/*
 * Wraps a native SMS object created through Utility.cyvotraFactory and typed as ISms. Unlike
 * ContactGroup and Participant, it registers no listener and exposes no events. Getters read typed
 * values by PROPKEY. Control methods forward to the native object, casting integer results to the
 * nested enums and enum arguments to uint. Targets, body and reply settings go in through the
 * setter methods, and per-target price, status and reply details are queried by passing a target
 * string.
 */
using System;
using SkyLib = global::ComSkyLib;
using global::SkyLibInterop;

namespace ComSkyLib
{
    public partial class Sms : ObjectInterface
    {
        internal SkyLibInterop.ISms m_NativeSms;

        internal SkyLibInterop.ISms NativeSms { get { return m_NativeSms; } }

        public Sms()
            : base(Utility.cyvotraFactory.Sms458())
        {
            // The as cast gives null if NativeObject is not an ISms. Since no listener is set
            // here, that only shows as a NullReferenceException on the first control method call.
            m_NativeSms = this.NativeObject as SkyLibInterop.ISms;
        }

        #region CSmsX accessors
        public TYPE Type { get { return (TYPE)GetIntProperty(PROPKEY.SMS_TYPE); } }
        public OUTGOING_REPLY_TYPE OutgoingReplyType { get { return (OUTGOING_REPLY_TYPE)GetIntProperty(PROPKEY.SMS_OUTGOING_REPLY_TYPE); } }
        public STATUS Status { get { return (STATUS)GetIntProperty(PROPKEY.SMS_STATUS); } }
        public FAILUREREASON FailureReason { get { return (FAILUREREASON)GetIntProperty(PROPKEY.SMS_FAILUREREASON); } }
        /// <summary>
        /// Stored as an integer; any nonzero value reads as true and only 0 as false.
        /// </summary>
        public bool IsFailedUnseen { get { return (GetIntProperty(PROPKEY.SMS_IS_FAILED_UNSEEN) != 0); } }
        public uint Timestamp { get { return GetIntProperty(PROPKEY.SMS_TIMESTAMP); } }
        /// <summary>
        /// Price and PricePrecision are returned as separate raw integers, and this class does not
        /// combine them.
        /// </summary>
        public uint Price { get { return GetIntProperty(PROPKEY.SMS_PRICE); } }
        public uint PricePrecision { get { return GetIntProperty(PROPKEY.SMS_PRICE_PRECISION); } }
        public string PriceCurrency { get { return GetStrProperty(PROPKEY.SMS_PRICE_CURRENCY); } }
        public string ReplyToNumber { get { return GetStrProperty(PROPKEY.SMS_REPLY_TO_NUMBER); } }
        public string TargetNumbers { get { return GetStrProperty(PROPKEY.SMS_TARGET_NUMBERS); } }
        /// <summary>
        /// Returned as the raw bytes from GetBinProperty with no parsing. GetTargetStatus gives a
        /// typed status for a single target instead.
        /// </summary>
        public byte[] TargetStatuses { get { return GetBinProperty(PROPKEY.SMS_TARGET_STATUSES); } }
        public string Body { get { return GetStrProperty(PROPKEY.SMS_BODY); } }
        public uint ChatmsgId { get { return GetIntProperty(PROPKEY.SMS_CHATMSG_ID); } }
        public string Identity { get { return GetStrProperty(PROPKEY.SMS_IDENTITY); } }
        public string ReplyIdNumber { get { return GetStrProperty(PROPKEY.SMS_REPLY_ID_NUMBER); } }
        public string ConvoName { get { return GetStrProperty(PROPKEY.SMS_CONVO_NAME); } }
        #endregion

        #region CCtrlX control methods
        public bool CanTargetReply(string target)
        {
            bool retVal = this.m_NativeSms.CanTargetReply447(target);
            return retVal;
        }
        public bool GetBodyChunks(out string[] textChunks, out uint charsUntilNextChunk)
        {
            bool retVal = this.m_NativeSms.GetBodyChunks450(out textChunks, out charsUntilNextChunk);
            return retVal;
        }
        public uint GetTargetPrice(string target)
        {
            uint retVal = this.m_NativeSms.GetTargetPrice449(target);
            return retVal;
        }
        public string GetTargetReplyNumber(string target)
        {
            // The only method here that replaces a null native string with string.Empty, so
            // callers never see null from it.
            string retVal = this.m_NativeSms.GetTargetReplyNumber453(target) ?? string.Empty;
            return retVal;
        }
        public OUTGOING_REPLY_TYPE GetTargetReplyType(string target )
        {
            // The native integer is cast without a range check. Values 1 to 4 map to
            // OUTGOING_REPLY_TYPE members, and anything else becomes an unnamed value.
            OUTGOING_REPLY_TYPE retVal = (OUTGOING_REPLY_TYPE)this.m_NativeSms.GetTargetReplyType451(target);
            return retVal;
        }
        public TARGETSTATUS GetTargetStatus(string target )
        {
            TARGETSTATUS retVal = (TARGETSTATUS)this.m_NativeSms.GetTargetStatus455(target);
            return retVal;
        }
        public bool Send()
        {
            bool retVal = this.m_NativeSms.Send448();
            return retVal;
        }
        public SETBODYRESULT SetBody(string text, out string[] chunks, out uint charsUntilNextChunk)
        {
            // Both out parameters come straight from the native call. The result maps as 0
            // BODY_INVALID, 1 BODY_TRUNCATED, 2 BODY_OK and 3 BODY_LASTCHAR_IGNORED.
            SETBODYRESULT retVal = (SETBODYRESULT)this.m_NativeSms.SetBody452(text, out chunks, out charsUntilNextChunk);
            return retVal;
        }
        public void SetConfirmationType(CONFIRM_TYPE type)
        {
            // Sends the enum's number, so ID_MOBILE goes out as 2. This method returns nothing, so
            // callers get no success flag.
            this.m_NativeSms.SetConfirmationType457((uint)type );
        }
        public bool SetOrigin(string origin)
        {
            bool retVal = this.m_NativeSms.SetOrigin446(origin);
            return retVal;
        }
        public bool SetReplyId(ulong callerId)
        {
            bool retVal = this.m_NativeSms.SetReplyId456(callerId);
            return retVal;
        }
        public bool SetReplyTo(string number)
        {
            bool retVal = this.m_NativeSms.SetReplyTo445(number);
            return retVal;
        }
        public bool SetTargets(string[] numbers)
        {
            bool retVal = this.m_NativeSms.SetTargets454(numbers);
            return retVal;
        }
        #endregion

        #region CSmsX enum declarations
        public enum CONFIRM_TYPE
        {
            /// <summary>
            /// Like most enums here, numbering starts at 1 and 0 has no name: ID_SMS = 1, ID_MOBILE
            /// = 2, ID_SKYPEIN = 3.
            /// </summary>
            ID_SMS = 1,
            ID_MOBILE,
            ID_SKYPEIN,
        };
        public enum FAILUREREASON
        {
            MISC_ERROR = 1,
            SERVER_CONNECT_FAILED,
            NO_SMS_CAPABILITY,
            INSUFFICIENT_FUNDS,
            INVALID_CONFIRMATION_CODE,
            USER_BLOCKED,
            IP_BLOCKED,
            NODE_BLOCKED,
            NO_SENDERID_CAPABILITY,
        };
        public enum OUTGOING_REPLY_TYPE
        {
            REPLY_SKYPENAME = 1,
            REPLY_USER_PHONE_NR,
            REPLY_2WAY_AUTOASSIGNED_NR,
            REPLY_TYPE_MIXED,
        };
        public enum SETBODYRESULT
        {
            /// <summary>
            /// Unlike the other enums in this class, SETBODYRESULT starts at 0, so a raw 0 from
            /// SetBody means BODY_INVALID.
            /// </summary>
            BODY_INVALID,
            BODY_TRUNCATED,
            BODY_OK,
            BODY_LASTCHAR_IGNORED,
        };
        public enum STATUS
        {
            /// <summary>
            /// Eight statuses are numbered from 1 (RECEIVED) to 8 (FAILED), and the Status getter
            /// casts raw values onto them without checking.
            /// </summary>
            RECEIVED = 1,
            READ,
            COMPOSING,
            SENDING_TO_SERVER,
            SENT_TO_SERVER,
            DELIVERED,
            SOME_TARGETS_FAILED,
            FAILED,
        };
        public enum TARGETSTATUS
        {
            /// <summary>
            /// Values 1 to 7 are what GetTargetStatus casts the native per-target result onto.
            /// </summary>
            TARGET_ANALYZING = 1,
            TARGET_UNDEFINED,
            TARGET_ACCEPTABLE,
            TARGET_NOT_ROUTABLE,
            TARGET_DELIVERY_PENDING,
            TARGET_DELIVERY_SUCCESSFUL,
            TARGET_DELIVERY_FAILED,
        };
        public enum TYPE
        {
            INCOMING = 1,
            OUTGOING,
            CONFIRMATION_CODE_REQUEST,
            CONFIRMATION_CODE_SUBMIT,
        };
        #endregion
    };
}
