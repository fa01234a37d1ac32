using System;
using SkyLibInterop;


namespace ComSkyLib
{
    /// <summary>
    /// Object for Cyvotra payments.
    /// </summary>
    /// <remarks>
    /// <para>This COM component is called PRICEQUOTE.</para>
    /// <para>This COM component is exposed in the API as ISKYPE::<see cref="Cyvotra.get_PriceQuote">PriceQuote</see>.</para>
    /// </remarks>
    public class PriceQuote : ObjectInterface
    {
        /// <summary>
        /// Same native object as NativeObject, viewed as IPriceQuote.
        /// </summary>
        internal SkyLibInterop.IPriceQuote m_NativePriceQuote;



        #region Standard API functions
        internal SkyLibInterop.IPriceQuote NativePriceQuote
        {
            get
            {
                return m_NativePriceQuote;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PriceQuote()
            : base(Utility.cyvotraFactory.PriceQuote220())
        {
            // The as cast gives null instead of throwing, so a wrong native type only shows up at
            // Accept, Reject or GetReferredObjectID.
            m_NativePriceQuote = NativeObject as SkyLibInterop.IPriceQuote;
        }
        #endregion

        #region Getters
        /// <summary>Conversation ID</summary>
        public uint ConvoId
        {
            get
            {
                return GetIntProperty(PROPKEY.PRICEQUOTE_CONVO_ID);
            }
        }


        /// <summary>Who did this estimation</summary>
        public string Provider
        {
            get
            {
                return GetStrProperty(PROPKEY.PRICEQUOTE_PROVIDER);
            }
        }


        /// <summary>Whom has to pay to this</summary>
        public string Buyer
        {
            get
            {
                return GetStrProperty(PROPKEY.PRICEQUOTE_BUYER);
            }
        }


        /// <summary>Type of the payment</summary>
        public TYPE Type
        {
            get
            {
                // TYPE has only codes 1 and 2; a native 0 comes back as an unnamed value.
                return (TYPE)GetIntProperty(PROPKEY.PRICEQUOTE_TYPE);
            }
        }


        /// <summary>Description of the payment</summary>
        public string Description
        {
            get
            {
                return GetStrProperty(PROPKEY.PRICEQUOTE_DESCRIPTION);
            }
        }


        /// <summary>Price</summary>
        public uint Price
        {
            get
            {
                // An integer amount, scaled by PricePrecision: 1234 with precision 2 reads as
                // 12.34 in PriceCurrency.
                return GetIntProperty(PROPKEY.PRICEQUOTE_PRICE);
            }
        }


        /// <summary>How many decimal numbers (0, 2 or 3)</summary>
        public uint PricePrecision
        {
            get
            {
                // Number of decimal places to apply to Price, documented as 0, 2 or 3. For
                // example, precision 3 turns 1234 into 1.234.
                return GetIntProperty(PROPKEY.PRICEQUOTE_PRICE_PRECISION);
            }
        }


        /// <summary>Price currency (3 char code)</summary>
        public string PriceCurrency
        {
            get
            {
                // A three-character currency code, returned as stored.
                return GetStrProperty(PROPKEY.PRICEQUOTE_PRICE_CURRENCY);
            }
        }


        /// <summary>Amount paid</summary>
        public uint AmountPaid
        {
            get
            {
                // A raw integer with no precision applied here.
                return GetIntProperty(PROPKEY.PRICEQUOTE_AMOUNT_PAID);
            }
        }


        /// <summary>Status</summary>
        public STATUS Status
        {
            get
            {
                // STATUS starts at 1, so a native 0 comes back unnamed.
                return (STATUS)GetIntProperty(PROPKEY.PRICEQUOTE_STATUS);
            }
        }


        /// <summary>If status is FAILED, this tells the reason why</summary>
        public FAILUREREASON FailureReason
        {
            get
            {
                // NO_FAILURE is 0; other codes up to 13 pass through the cast, and unknown ones
                // come back unnamed.
                return (FAILUREREASON)GetIntProperty(PROPKEY.PRICEQUOTE_FAILUREREASON);
            }
        }


        /// <summary>Time of last acceptance or rejection</summary>
        public uint UsertouchedTimestamp
        {
            get
            {
                return GetIntProperty(PROPKEY.PRICEQUOTE_USERTOUCHED_TIMESTAMP);
            }
        }


        /// <summary>ID of the message this is linked to</summary>
        public uint MessageId
        {
            get
            {
                // A numeric message ID, not a Message object.
                return GetIntProperty(PROPKEY.PRICEQUOTE_MESSAGE_ID);
            }
        }
        #endregion

        #region Actions

        /// <summary>Accept payment</summary>
        public bool Accept()
        {
            // The native boolean is returned unchanged. Read Status afterwards for the resulting
            // state.
            bool ret = NativePriceQuote.Accept218();
            return ret;
        }


        /// <summary>Returns the ID of the conversation as determined by an established pricequote procedure.</summary>
        public uint GetReferredObjectID()
        {
            // A numeric object ID, which per the summary identifies a conversation.
            uint ret = NativePriceQuote.GetReferredObjectID219();
            return ret;
        }


        /// <summary>Reject payment</summary>
        public bool Reject()
        {
            // The native boolean is returned unchanged; nothing is cached in this wrapper.
            bool ret = NativePriceQuote.Reject217();
            return ret;
        }
        #endregion

        #region Enums
		/// <summary>
        /// Values for the ComSkyLib.PriceQuote.FailureReason property.
        /// </summary>
        public enum FAILUREREASON
        {
            /// <summary>
            /// None.
			/// <para>Alias: PRICEQUOTE_NO_FAILURE</para>
            /// </summary>
			NO_FAILURE = 0,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_REJECTED_BY_BUYER</para>
			/// </summary>
			REJECTED_BY_BUYER = 1,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_NETWORK_PROBLEM</para>
			/// </summary>
			NETWORK_PROBLEM = 2,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_INTERNAL_ERROR</para>
			/// </summary>
			INTERNAL_ERROR = 3,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_GW_AUTHENTICATION_FAILED</para>
			/// </summary>
			GW_AUTHENTICATION_FAILED = 4,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_SIGNUP_REQUIRED</para>
			/// </summary>
			SIGNUP_REQUIRED = 5,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_PRICE_EXCEEDS_LIMIT</para>
			/// </summary>
			PRICE_EXCEEDS_LIMIT = 6,
            /// <summary>
            /// The buyer does not like category of the purchase.
			/// <para>Alias: PRICEQUOTE_NOT_SUPPORTED_BY_BUYER</para>
			/// </summary>
			NOT_SUPPORTED_BY_BUYER = 7,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_PAYMENTS_STOPPED</para>
			/// </summary>
			PAYMENTS_STOPPED = 8,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_SECURITY_CHECK_FAILED</para>
			/// </summary>
			SECURITY_CHECK_FAILED = 9,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_OUT_OF_FUNDS</para>
			/// </summary>
			OUT_OF_FUNDS = 10,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_TIMEOUT</para>
			/// </summary>
			TIMEOUT = 11,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_ACCOUNT_ON_HOLD</para>
			/// </summary>
			ACCOUNT_ON_HOLD = 12,
			/// <summary>
			/// A call per minute was offered though the call has already been terminated.
			/// <para>Alias: PRICEQUOTE_CALL_NOT_IN_PROGRESS</para>
			/// </summary>
			CALL_NOT_IN_PROGRESS = 13
		}

		/// <summary>
		/// Values for the ComSkyLib.PriceQuote.Status property.
		/// </summary>
		public enum STATUS
		{
            /// <summary>
            /// None.
			/// <para>Alias: PRICEQUOTE_PENDING</para>
			/// </summary>
			PENDING = 1,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_ACCEPTED</para>
			/// </summary>
			ACCEPTED = 2,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_INPROGRESS</para>
			/// </summary>
			INPROGRESS = 3,
			/// <summary>
			/// None.
			/// <para>Alias: PRICEQUOTE_FINISHED</para>
			/// </summary>
			FINISHED = 4
		}

		/// <summary>
		/// Values for the ComSkyLib.PriceQuote.Type property.
		/// </summary>
        /// <remarks>
        /// Type PRICEQUOTE_TYPE_CALL_EVENT is where the user is charged an amount for the occurrence of the specific event.
        /// Type PRICEQUOTE_TYPE_CALL_MINUTE is where the user is charged an amount per minute as the conversation flows.
        /// </remarks>
        public enum TYPE
		{
            /// <summary>
            /// Charge on minute.
            /// <para>Alias: PRICEQUOTE_TYPE_CALL_MINUTE</para>
            /// </summary>
            CALL_MINUTE = 1,
			/// <summary>
			/// Charge on event.
			/// <para>Alias: PRICEQUOTE_TYPE_CALL_EVENT</para>
			/// </summary>
			CALL_EVENT = 2
		}
        #endregion
    }
}
