using System;
using SkyLibInterop;


namespace ComSkyLib
{
    /// <summary>
    /// Object representing a Cyvotra alert.
    /// </summary>
    /// <remarks>
    /// <para>This COM component is called MSGALERT.</para>
    /// <para>This COM component is exposed in the API as ISKYPE::<see cref="Cyvotra.get_Alert">Alert</see>.</para>
    /// </remarks>
    public class Alert : ObjectInterface
    {
        /// <summary>
        /// Same native object as NativeObject, kept typed as IAlert so Delete and MarkSeen can call
        /// it without casting each time.
        /// </summary>
        internal SkyLibInterop.IAlert m_NativeAlert;



        #region Standard API functions
        internal SkyLibInterop.IAlert NativeAlert
        {
            get
            {
                return m_NativeAlert;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Alert()
            : base(Utility.cyvotraFactory.Alert38())
        {
            // The as cast gives null instead of throwing if the factory object is not an IAlert.
            // The constructor would still succeed, and the first Delete or MarkSeen would throw
            // NullReferenceException.
            m_NativeAlert = NativeObject as SkyLibInterop.IAlert;
        }
        #endregion

        #region Getters
        public uint Timestamp
        {
            get
            {
                // Returned exactly as the native side stores it; this getter does no unit or
                // time-zone conversion.
                return GetIntProperty(PROPKEY.ALERT_TIMESTAMP);
            }
        }


        public string PartnerName
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_PARTNER_NAME);
            }
        }


        public bool IsUnseen
        {
            get
            {
                // Any nonzero native value counts as unseen, not only 1.
                return (GetIntProperty(PROPKEY.ALERT_IS_UNSEEN) != 0) ? true : false;
            }
        }


        public uint PartnerId
        {
            get
            {
                return GetIntProperty(PROPKEY.ALERT_PARTNER_ID);
            }
        }


        public string PartnerEvent
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_PARTNER_EVENT);
            }
        }


        public string PartnerHistory
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_PARTNER_HISTORY);
            }
        }


        public string PartnerHeader
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_PARTNER_HEADER);
            }
        }


        public string PartnerLogo
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_PARTNER_LOGO);
            }
        }


        public uint MetaExpiry
        {
            get
            {
                return GetIntProperty(PROPKEY.ALERT_META_EXPIRY);
            }
        }


        public string MessageHeaderCaption
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_HEADER_CAPTION);
            }
        }


        public string MessageHeaderTitle
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_HEADER_TITLE);
            }
        }


        public string MessageHeaderSubject
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_HEADER_SUBJECT);
            }
        }


        public string MessageHeaderCancel
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_HEADER_CANCEL);
            }
        }


        public string MessageHeaderLater
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_HEADER_LATER);
            }
        }


        public string MessageContent
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_CONTENT);
            }
        }


        public string MessageFooter
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_FOOTER);
            }
        }


        public string MessageButtonCaption
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_BUTTON_CAPTION);
            }
        }


        public string MessageButtonUri
        {
            get
            {
                return GetStrProperty(PROPKEY.ALERT_MESSAGE_BUTTON_URI);
            }
        }


        public TYPE MessageType
        {
            get
            {
                // A C# enum cast does not validate, so a native code outside 0..2 comes back as an
                // unnamed TYPE value rather than an error.
                return (TYPE)GetIntProperty(PROPKEY.ALERT_MESSAGE_TYPE);
            }
        }


        public WINDOW_SIZE WindowSize
        {
            get
            {
                // A value outside 0..2 passes through as an unnamed WINDOW_SIZE, so switches need
                // a default branch.
                return (WINDOW_SIZE)GetIntProperty(PROPKEY.ALERT_WINDOW_SIZE);
            }
        }



        /// <summary>This Alert object a GUID.</summary>
        /// <remarks>
        /// This property has <see cref="PROPTYPE.BINARY"/> data type, which means it may contain binary data and may contain zero bytes.
        /// Please consult <see cref="GetBinProperty(PROPKEY)">GetBinProperty</see>, <see cref="GetBinProperty(PROPKEY, uint)">GetBinProperty</see>, 
        /// <see cref="GetStrProperty">GetStrProperty</see> and <see cref="GetStrProperty">GetBinProperty</see> functions for more information.
        /// </remarks>
        public byte[] ChatmsgGuid
        {
            get
            {
                return GetBinProperty(PROPKEY.ALERT_CHATMSG_GUID);
            }
        }
        #endregion

        #region Actions

        /// <summary>Deletes alert.</summary>
        /// <remarks>
        /// Note. If the message dialog for this Alert is currently being shown, the Delete() function will have no effect until the dialog is closed.
        /// </remarks>
        public bool Delete()
        {
            // The native boolean is returned unchanged. Per the remarks, deletion may be deferred
            // while the alert's dialog is open.
            bool ret = NativeAlert.Delete36();
            return ret;
        }


        /// <summary>Mark alert as seen by user.</summary>
        public void MarkSeen()
        {
            // Nothing is returned, so the only way to confirm the change is to read IsUnseen
            // afterwards.
            NativeAlert.MarkSeen37();
        }
        #endregion

        #region Enums
		/// <summary>
        /// Values for the ComSkyLib.Alert.MessageType property.
        /// </summary>
        public enum TYPE
        {
            /// <summary>
            /// The alert's text is a system notification
			/// <para>Alias: ALERT_NOTICE</para>
            /// </summary>
			NOTICE = 0,
			/// <summary>
			/// The alert's text is information supplied from provider of the notification
			/// <para>Alias: ALERT_INFO</para>
			/// </summary>
			INFO = 1,
			/// <summary>
			/// The alert's text is a request for authorization typically based on Subscriptions OID (eg. DLR)
			/// <para>Alias: ALERT_AUTHREQ</para>
			/// </summary>
			AUTHREQ = 2
		}
        

		/// <summary>
        /// Values for the ComSkyLib.Alert.WindowSize property.
        /// </summary>
        public enum WINDOW_SIZE
        {
            /// <summary>
            /// The alert should be presented in a small window
			/// <para>Alias: ALERT_WINDOW_SMALL</para>
			/// </summary>
			SMALL = 0,
			/// <summary>
			/// The alerts double button action should be presented in a small window with a picture
			/// <para>Alias: ALERT_WINDOW_PIC</para>
			/// </summary>
			PIC = 1,
			/// <summary>
			/// The alerts double button action should be presented in a large window. Often the header and footer are shown in a HTML page.
			/// <para>Alias: ALERT_WINDOW_LARGE</para>
			/// </summary>
			LARGE = 2
		}
        #endregion
    }
}
