/*
 * Wraps a native contact-group object. The constructor gets the object from Utility.cyvotraFactory
 * through the base class, keeps it typed as IContactGroup and registers a listener proxy on it.
 * Property getters read values by PROPKEY through GetIntProperty and GetStrProperty. Control
 * methods forward to the native object and return its result unchanged. Native change
 * notifications pass through ContactGroupListenerProxy, which raises ChangeEvent or
 * ChangeConversationEvent with this instance as sender.
 */
using System;
using SkyLib = global::ComSkyLib;
using global::SkyLibInterop;

namespace ComSkyLib
{
    public partial class ContactGroup : ObjectInterface
    {
        internal SkyLibInterop.IContactGroup m_NativeContactGroup;
        internal ContactGroupListenerProxy m_ContactGroupListener;

        internal SkyLibInterop.IContactGroup NativeContactGroup { get { return m_NativeContactGroup; } }

        public ContactGroup()
            : base(Utility.cyvotraFactory.ContactGroup77())
        {
            // The as cast yields null when the base's native object does not implement
            // IContactGroup. In that case the SetListener call two lines down throws
            // NullReferenceException, and every control method also reads this field.
            m_NativeContactGroup = this.NativeObject as SkyLibInterop.IContactGroup;
            m_ContactGroupListener = new ContactGroupListenerProxy(this);
            // Registration happens once per instance, right after the proxy is created, so
            // handlers attached later to ChangeEvent or ChangeConversationEvent receive callbacks
            // without any further call.
            NativeContactGroup.SetListener(m_ContactGroupListener);
        }

        #region IContactGroupListener listener registration methods
        /// <summary>
        /// Holds its owner only through a WeakReference, so the native side's reference to this
        /// listener does not by itself keep the ContactGroup alive. After the owner is collected,
        /// callbacks are dropped silently.
        /// </summary>
        internal class ContactGroupListenerProxy : SkyLibInterop.IContactGroupListener
        {
            private WeakReference m_WeakRef;

            public ContactGroupListenerProxy(ContactGroup owner)
            {
                this.m_WeakRef = new WeakReference(owner);
            }

            void SkyLibInterop.IContactGroupListener.OnChange(uint contactObjectID)
            {
                // Target can return null even after IsAlive was true, if collection happens in
                // between; the as cast and the null test below cover both cases, so a collected
                // owner just ends the callback.
                ContactGroup owner = (m_WeakRef.IsAlive) ? (m_WeakRef.Target as ContactGroup) : null;

                // With no subscribers the callback does nothing and builds no args object. The
                // native ID passes through as given: OnChange(42) raises ChangeEvent with
                // contactObjectID 42.
                if (owner != null && owner.ChangeEvent != null)
                {
                    OnChangeEventArgs args = new OnChangeEventArgs();
                    args.contactObjectID = contactObjectID;
                    owner.ChangeEvent(owner, args);
                }
            }

            void SkyLibInterop.IContactGroupListener.OnChangeConversation(uint conversationObjectID)
            {
                ContactGroup owner = (m_WeakRef.IsAlive) ? (m_WeakRef.Target as ContactGroup) : null;

                if (owner != null && owner.ChangeConversationEvent != null)
                {
                    OnChangeConversationEventArgs args = new OnChangeConversationEventArgs();
                    args.conversationObjectID = conversationObjectID;
                    owner.ChangeConversationEvent(owner, args);
                }
            }
        }
        #endregion

        #region IContactGroupListener event declarations
        public delegate void OnChangeEvent(ContactGroup sender, OnChangeEventArgs e);
        public class OnChangeEventArgs : EventArgs
        {
            public uint contactObjectID { get; set; }
        }
        public event OnChangeEvent ChangeEvent;

        public delegate void OnChangeConversationEvent(ContactGroup sender, OnChangeConversationEventArgs e);
        public class OnChangeConversationEventArgs : EventArgs
        {
            public uint conversationObjectID { get; set; }
        }
        public event OnChangeConversationEvent ChangeConversationEvent;

        #endregion


        #region CContactGroupX accessors
        /// <summary>
        /// The raw integer is cast to TYPE without a range check. 12 gives CUSTOM_GROUP, while 0 or
        /// 17 give unnamed TYPE values rather than an exception.
        /// </summary>
        public TYPE Type { get { return (TYPE)GetIntProperty(PROPKEY.CGROUP_TYPE); } }
        public uint CustomGroupId { get { return GetIntProperty(PROPKEY.CGROUP_CUSTOM_GROUP_ID); } }
        public string GivenDisplayname { get { return GetStrProperty(PROPKEY.CGROUP_GIVEN_DISPLAYNAME); } }
        public uint Nrofcontacts { get { return GetIntProperty(PROPKEY.CGROUP_NROFCONTACTS); } }
        public uint NrofcontactsOnline { get { return GetIntProperty(PROPKEY.CGROUP_NROFCONTACTS_ONLINE); } }
        public uint GivenSortorder { get { return GetIntProperty(PROPKEY.CGROUP_GIVEN_SORTORDER); } }
        #endregion

        #region CCtrlX control methods
        public bool AddContact(uint contactObjectID)
        {
            bool retVal = this.m_NativeContactGroup.AddContact73(contactObjectID);
            return retVal;
        }
        public bool AddConversation(uint conversationObjectID)
        {
            bool retVal = this.m_NativeContactGroup.AddConversation71(conversationObjectID);
            return retVal;
        }
        public bool CanAddContact(uint contactObjectID )
        {
            bool retVal = this.m_NativeContactGroup.CanAddContact76(contactObjectID);
            return retVal;
        }
        /// <summary>
        /// Both parameterless overloads, this one and CanAddConversation(), forward 0 as the object
        /// ID, so there is no separate native call for the no-argument case.
        /// </summary>
        public bool CanAddContact()
        {
            return CanAddContact(0 );
        }
        public bool CanAddConversation(uint conversationObjectID )
        {
            bool retVal = this.m_NativeContactGroup.CanAddConversation74(conversationObjectID);
            return retVal;
        }
        public bool CanAddConversation()
        {
            return CanAddConversation(0 );
        }
        public bool CanRemoveContact()
        {
            bool retVal = this.m_NativeContactGroup.CanRemoveContact70();
            return retVal;
        }
        public bool CanRemoveConversation()
        {
            bool retVal = this.m_NativeContactGroup.CanRemoveConversation68();
            return retVal;
        }
        public bool Delete()
        {
            bool retVal = this.m_NativeContactGroup.Delete72();
            return retVal;
        }
        /// <summary>
        /// The array comes only from the out parameter of the native call. This method returns
        /// nothing, so unlike most control methods here it gives callers no success flag.
        /// </summary>
        public void GetContacts(out uint[] contactObjectIDList)
        {
            this.m_NativeContactGroup.GetContacts65(out contactObjectIDList);
        }
        public void GetConversations(out uint[] conversationObjectIDList)
        {
            this.m_NativeContactGroup.GetConversations69(out conversationObjectIDList);
        }
        public bool GiveDisplayName(string name)
        {
            bool retVal = this.m_NativeContactGroup.GiveDisplayName64(name);
            return retVal;
        }
        public bool GiveSortOrder(uint sortOrder)
        {
            bool retVal = this.m_NativeContactGroup.GiveSortOrder75(sortOrder);
            return retVal;
        }
        public bool RemoveContact(uint contactObjectID)
        {
            bool retVal = this.m_NativeContactGroup.RemoveContact67(contactObjectID);
            return retVal;
        }
        public bool RemoveConversation(uint conversationObjectID)
        {
            bool retVal = this.m_NativeContactGroup.RemoveConversation66(conversationObjectID);
            return retVal;
        }
        #endregion

        #region CContactGroupX enum declarations
        public enum TYPE
        {
            /// <summary>
            /// Numbering starts at 1, so values run from ALL_KNOWN_CONTACTS = 1 through
            /// XMPP_CONTACTS = 16 and 0 has no name. The Type getter relies on these numbers
            /// matching the raw property values.
            /// </summary>
            ALL_KNOWN_CONTACTS = 1,
            ALL_BUDDIES,
            CYVOTRA_BUDDIES,
            SKYPEOUT_BUDDIES,
            ONLINE_BUDDIES,
            UNKNOWN_OR_PENDINGAUTH_BUDDIES,
            RECENTLY_CONTACTED_CONTACTS,
            CONTACTS_WAITING_MY_AUTHORIZATION,
            CONTACTS_AUTHORIZED_BY_ME,
            CONTACTS_BLOCKED_BY_ME,
            UNGROUPED_BUDDIES,
            CUSTOM_GROUP,
            PROPOSED_SHARED_GROUP,
            SHARED_GROUP,
            EXTERNAL_CONTACTS,
            XMPP_CONTACTS,
        };
        #endregion
    };
}
