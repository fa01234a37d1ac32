using System;
using SkyLibInterop;


namespace ComSkyLib
{
    /// <summary>
    /// Performs contact search.
    /// </summary>
    /// <remarks>
    /// <para>This COM component is called CONTACT_SEARCH.</para>
    /// <para>This COM component is exposed in the API as ISKYPE::<see cref="Cyvotra.get_ContactSearch">ContactSearch</see>.</para>
    /// </remarks>
    public class ContactSearch : ObjectInterface
    {
        /// <summary>
        /// Same native object as NativeObject, viewed as IContactSearch. It is also the target of
        /// SetListener below.
        /// </summary>
        internal SkyLibInterop.IContactSearch m_NativeContactSearch;
        /// <summary>
        /// The wrapper holds the proxy strongly while the proxy holds the wrapper only weakly. So
        /// the listener registered with the native search cannot keep this wrapper alive.
        /// </summary>
        internal ContactSearch.ContactSearchListenerProxy m_ContactSearchListener;
        /// <summary>
        /// Event that is raised when the object receives new result.
        /// </summary>
        public event ContactSearch.OnNewResultEvent NewResultEvent;



        #region Standard API functions
        internal SkyLibInterop.IContactSearch NativeContactSearch
        {
            get
            {
                return m_NativeContactSearch;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ContactSearch()
            : base(Utility.cyvotraFactory.ContactSearch90())
        {
            // The as cast gives null for a non-matching native object, and the SetListener call
            // just below would then throw NullReferenceException.
            m_NativeContactSearch = NativeObject as SkyLibInterop.IContactSearch;

            // Must come after m_NativeContactSearch is assigned, because the next line registers
            // the proxy through it.
            m_ContactSearchListener = new ComSkyLib.ContactSearch.ContactSearchListenerProxy(this);
            // Registered before any term is added or Submit is called, so no NEW_RESULT callback
            // precedes the listener. Results arriving while NewResultEvent has no subscriber are
            // dropped.
            NativeContactSearch.SetListener(m_ContactSearchListener);
        }
        #endregion

        #region Getters

        public uint Status
        {
            get
            {
                // Reads the same property as ContactSearchStatus, but as the unconverted number.
                return GetIntProperty(PROPKEY.CONTACTSEARCH_STATUS);
            }
        }


        public STATUS ContactSearchStatus
        {
            get
            {
                // STATUS starts at 1, so a native 0 comes back as an unnamed value.
                return (STATUS)GetIntProperty(PROPKEY.CONTACTSEARCH_STATUS);
            }
        }
        #endregion

        #region Actions

        /// <summary>
        /// Adds email term to search query. 
        /// </summary>
        /// <returns>returns E_UNEXPECTED if object is not under construction.</returns>
        /// <param> Email name to search for</param>
        /// <param> Add_to_subs true: results will include email contacts assosiated with the found contacts, 
        /// false: only contacts whose EMAIL property matches will be included in result.</param>
        public bool AddEmailTerm(string email, bool add_to_subs)
        {
            // The native boolean is returned unchanged. Per the docs, adding terms fails once the
            // search is no longer under construction, that is, after Submit.
            bool ret = NativeContactSearch.AddEmailTerm79(email, add_to_subs);
            return ret;
        }
        public bool AddEmailTerm(string email)
        {
            // Short overloads default add_to_subs to false, so only contacts whose own property
            // matches are returned.
            return AddEmailTerm(email, false);
        }


        /// <summary>
        /// Adds integer property term to search query.
        /// </summary>
        /// <returns>E_UNEXPECTED if object is not under construction</returns>
        /// <param> Property used for searching. Possible values: COBJID_PROPERTY_BEGIN, DISTANCE, COBJID, ALIAS, RANK_VALUE, OID_KEY_BEGIN, AGE, SEX, BYPASS_WHITELISTS, RECEIVEAPP_MODE, SENO_DEFAULT_BEGIN, RANK_DEFAULT_BEGIN, IS_VAS_MEMBER</param>
        /// <param> Condition used in termination. Possible values: TERM_COND_EQ, TERM_COND_GT, TERM_COND_GE, TERM_COND_LT, TERM_COND_LE</param>
        /// <param> Property value</param>
        /// <param> Add_to_subs TRUE: results will include email contectas assosiated with the found contacts, FALSE: only contacts whose property matches will be included in result.</param>
        public bool AddIntTerm(PROPKEY prop, CONDITION cond, uint value, bool add_to_subs)
        {
            // Both enums travel as their numeric codes; for example CONDITION.GE reaches the
            // native side as 2 and LT as 3.
            bool ret = NativeContactSearch.AddIntTerm85((uint)prop, (uint)cond, value, add_to_subs);
            return ret;
        }
        public bool AddIntTerm(PROPKEY prop, CONDITION cond, uint value)
        {
            return AddIntTerm(prop, cond, value, false);
        }


        /// <summary>
        /// Adds language term to search query.
        /// </summary>
        /// <returns>E_UNEXPECTED if object is not under construction</returns>
        /// <param> Language used in search. Total number of classes forming disjunction is limited. Language must be coded with ISO 639-1 two letter code.</param>
        /// <param> Add_to_subs true: results will include email contacts assosiated with the found contacts, 
        /// false: only contacts whose LANGUAGE property matches will be included in result.</param>
        public bool AddLanguageTerm(string language, bool add_to_subs)
        {
            bool ret = NativeContactSearch.AddLanguageTerm89(language, add_to_subs);
            return ret;
        }
        public bool AddLanguageTerm(string language)
        {
            return AddLanguageTerm(language, false);
        }


        /// <summary>
        /// Set maximum age for search. Sets condition LT (lower than).
        /// </summary>
        /// <returns>E_UNEXPECTED if object is not under construction.</returns>
        /// <param> Maximum age - number of years (birthday) from today.</param>
        /// <param> Add_to_subs true: results will include email contacts assosiated with the found contact, false; only contacts whose PROPERTY matches will be included in result.</param>
        public bool AddMaxAgeTerm(uint max_age_in_years, bool add_to_subs)
        {
            bool ret = NativeContactSearch.AddMaxAgeTerm81(max_age_in_years, add_to_subs);
            return ret;
        }
        public bool AddMaxAgeTerm(uint max_age_in_years)
        {
            return AddMaxAgeTerm(max_age_in_years, false);
        }

        /// <summary>
        /// Sets minimum age for search. Sets condition GT (greater than).
        /// </summary>
        /// <param> minimum age - number of years (birthday) from today.</param>
        /// <param> Add_to_subs true: results will include email contacts assosiated with the found contact, false: only contacts whose PROPERTY matches will be included in result.</param>
        public bool AddMinAgeTerm(uint min_age_in_years, bool add_to_subs)
        {
            bool ret = NativeContactSearch.AddMinAgeTerm83(min_age_in_years, add_to_subs);
            return ret;
        }
        public bool AddMinAgeTerm(uint min_age_in_years)
        {
            return AddMinAgeTerm(min_age_in_years, false);
        }


        /// <summary>
        /// Begins disjunction "||" expression for the search query. After invoking this function, all search terms added will form a disjunction, after calling AddOr again, the subsequential terms will form separate disjunction for search.
        /// </summary>
        public void AddOr()
        {
            NativeContactSearch.AddOr84();
        }

        /// <summary>
        /// Adds string term to search query.
        /// </summary>
        /// <returns>returns E_UNEXPECTED if object is not under construction</returns>
        /// <param> Property used for search. Possible values: CYVOTRA_PROPERTY_BEGIN, FULLNAME, GIVEN_DISPLAYNAME,COUNTRY, CITY, HOMEPAGE, ABOUT, FIRSTNAME, LASTNAME, LANGUAGE, MOOD_TEXT, OID_KEY_BEGIN, ALIAS, EMAIL, RICH_MOOD_TEXT, MOOD_SUBJECT,RANK_LABEL, OPENID_URL</param>
        /// <param>Condition used for search. Possible values: TERM_COND_PREFIX_EQ (begins with), TERM_COND_PREFIX_GE, TERM_COND_PREFIX_LE, TERM_COND_CONTAINS_WORDS,TERM_COND_CONTAINS_WORD_PREFIXES.</param>
        /// <param> Property value searched for. Only up to five search terms can be joined into a disjunction filter so after five filters are joined, we will start a new series of filters.</param>
        /// <param> ddd_to_subs lag true: results will include email contacts assosiated with the found contact, false; only contacts whose PROPERTY matches will be included in result.</param>
        public bool AddStrTerm(PROPKEY prop, CONDITION cond, string value, bool add_to_subs)
        {
            // The value string is forwarded as is; this wrapper checks neither null nor length,
            // and it does not enforce the five-term disjunction limit.
            bool ret = NativeContactSearch.AddStrTerm87((uint)prop, (uint)cond, value, add_to_subs);
            return ret;
        }
        public bool AddStrTerm(PROPKEY prop, CONDITION cond, string value)
        {
            return AddStrTerm(prop, cond, value, false);
        }


        /// <summary>
        /// Fetches additional results from the server. This function can be used after NEW_RESULT event is signalled for the search. 
        /// When this function launches the search process, all of the terms will be reset.
        /// </summary>
        public void Extend()
        {
            NativeContactSearch.Extend78();
        }

        /// <summary>
        /// Reads search results
        /// </summary>
        /// <param name="contactObjectIDList">Contact IDs of contacts matching the search terms</param>
        /// <param name="from">Beginning of the window</param>
        /// <param name="count">Window size</param>
        public void GetResults(out uint[] contactObjectIDList, uint from, uint count)
        {
            // The native call assigns contactObjectIDList. The parameter from is a zero-based
            // offset into the results and count is the window length.
            NativeContactSearch.GetResults86(out contactObjectIDList, from, count);
        }
        public void GetResults(out uint[] contactObjectIDList)
        {
            // A count of UInt32.MaxValue makes the window unbounded, so every result from offset 0
            // is requested. With 12 results, all 12 come back.
            GetResults(out contactObjectIDList, 0, UInt32.MaxValue);
        }
        public void GetResults(out uint[] contactObjectIDList, uint from)
        {
            // Unbounded window starting at from: with 12 results and from = 10, the last 2 come
            // back.
            GetResults(out contactObjectIDList, from, UInt32.MaxValue);
        }


        /// <summary>
        /// Returns validity state of the ISearch filter.
        /// </summary>
        /// <returns>
        /// TRUE if object is not under construction (e.g. it is correctly terminated by invoking Submit()), returns FALSE otherwise.
        /// </returns>
        public bool IsValid()
        {
            bool ret = NativeContactSearch.IsValid82();
            return ret;
        }


        /// <summary>
        /// Release all resources this ISearch object holds.
        /// </summary>
        public void Release()
        {
            NativeContactSearch.Release88();
        }


        /// <summary>
        /// Submit the search.
        /// </summary>
        public void Submit()
        {
            // Ends construction of the query. After this, the term methods are documented to fail
            // and IsValid to return true.
            NativeContactSearch.Submit80();
        }
        #endregion




        #region Listener proxy
        /// <summary>
        /// Forwards native search callbacks to the owning ContactSearch without keeping that owner
        /// alive.
        /// </summary>
        internal class ContactSearchListenerProxy : IContactSearchListener
        {

            /// <summary>
            /// Weak, so the native search's hold on this proxy does not keep the ContactSearch
            /// wrapper from being garbage-collected.
            /// </summary>
            private WeakReference m_WeakRef;

            public ContactSearchListenerProxy(ComSkyLib.ContactSearch owner)
            {
                m_WeakRef = new WeakReference(owner);
            }


            /// <summary>
            /// Called once per new result. If the wrapper has been collected or no handler is
            /// subscribed, the result is silently dropped.
            /// </summary>
            void IContactSearchListener.OnNewResult(uint contactObjectID, uint rankValue)
            {
                // Check if our owner is still there
                if (m_WeakRef.IsAlive)
                {
                    ComSkyLib.ContactSearch target = m_WeakRef.Target as ComSkyLib.ContactSearch;

                    if (target.NewResultEvent != null)
                    {
                        // A new args object per callback, so a handler may keep it without a later
                        // result overwriting its values.
                        OnNewResultEventArgs args = new OnNewResultEventArgs();

                        args.contactObjectID = contactObjectID;
                        args.rankValue = rankValue;

                        // Handlers run inside this callback. An exception from one escapes to the
                        // native caller and stops the remaining handlers of the multicast
                        // delegate.
                        target.NewResultEvent(target, args);
                    }
                }
            }

        }
        #endregion

        #region Custom Event Args

        /// <summary>
        /// Class for OnNewResultEvent event arguments.
        /// </summary>
        public class OnNewResultEventArgs : System.EventArgs
        {
            /// <summary>
            /// Copied unchanged from the native callback arguments.
            /// </summary>
            public uint contactObjectID { get; set; }
            public uint rankValue { get; set; }
        }

        /// <summary>
        /// Handler for the NewResultEvent event.
        /// </summary>
        public delegate void OnNewResultEvent(ContactSearch sender, ContactSearch.OnNewResultEventArgs e);
        #endregion

        #region Enums

        /// <summary>
        /// Values for the ComSkyLib.ContactSearch.CONDITION property.
        /// </summary>
        public enum CONDITION
        {
            /// <summary>
            /// Property must be equal to the given value.
            /// <para>Alias: TERM_COND_EQ</para>
            /// </summary>
            EQ = 0,
            /// <summary>
            /// Property must be greater than the given value.
            /// <para>Alias: TERM_COND_GT</para>
            /// </summary>
            GT = 1,
            /// <summary>
            /// Property must be greater or equal than the given value.
            /// <para>Alias: TERM_COND_GE</para>
            /// </summary>
            GE = 2,
            /// <summary>
            /// Property must be less than the given value.
            /// <para>Alias: TERM_COND_LT</para>
            /// </summary>
            LT = 3,
            /// <summary>
            /// Property must be less or equal than the given value.
            /// <para>Alias: TERM_COND_LE</para>
            /// </summary>
            LE = 4,
            /// <summary>
            /// Property must begin with the given value.
            /// <para>Alias: TERM_COND_PREFIX_EQ</para>
            /// </summary>
            PREFIX_EQ = 5,
            /// <summary>
            /// <para>Alias: TERM_COND_PREFIX_GE</para>
            /// </summary>
            PREFIX_GE = 6,
            /// <summary>
            /// <para>Alias: TERM_COND_PREFIX_LE</para>
            /// </summary>
            PREFIX_LE = 7,
            /// <summary>
            /// Property must contain words of given value. Also known as wildcard.
            /// <para>Alias: TERM_COND_CONTAINS_WORDS</para>
            /// </summary>
            CONTAINS_WORDS = 8,
            /// <summary>
            /// Property must contain words that begin with given value.
            /// <para>Alias: TERM_COND_CONTAINS_WORD_PREFIXES</para>
            /// </summary>
            CONTAINS_WORD_PREFIXES = 9
        }


        /// <summary>
        /// Values for the ComSkyLib.ContactSearch.Status property.
        /// </summary>
        public enum STATUS
        {
            /// <summary>None.
            /// <para>Alias: CONTACTSEARCH_CONSTRUCTION</para>
            /// </summary>
            CONSTRUCTION = 1,
            /// <summary>None.
            /// <para>Alias: CONTACTSEARCH_PENDING</para>
            /// </summary>
            PENDING = 2,
            /// <summary>None.
            /// <para>Alias: CONTACTSEARCH_EXTENDABLE</para>
            /// </summary>
            EXTENDABLE = 3,
            /// <summary>None.
            /// <para>Alias: CONTACTSEARCH_FINISHED</para>
            /// </summary>
            FINISHED = 4,
            /// <summary>None.
            /// <para>Alias: CONTACTSEARCH_FAILED</para>
            /// </summary>
            FAILED = 5
        }

        #endregion
    }
}
