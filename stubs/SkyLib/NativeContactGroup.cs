// Stand-in for the native engine's contact group object (SkyLibInterop.IContactGroup): the hard-wired groups and their members.
namespace SkyLibInterop
{
    /// <summary>A hard-wired contact group of an engine; its listener hears of members that come and go.</summary>
    public sealed class NativeContactGroup : NativeObject, IContactGroup
    {
        /// <summary>Gets the group's listener.</summary>
        internal IContactGroupListener GroupListener { get; private set; }

        public void SetListener(IContactGroupListener listener) => this.GroupListener = listener;

        public void GetContacts65(out uint[] contactObjectIDList)
        {
            lock (Network.Lock)
            {
                contactObjectIDList = this.Record?.Tag is uint type ? this.Engine.GroupMembers(type) : new uint[0];
            }
        }

        public void GetConversations69(out uint[] conversationObjectIDList) => conversationObjectIDList = new uint[0];

        public bool AddContact73(uint contactObjectID) => this.Do(r => r.Tag is uint t && (t == Keys.G_ALL_BUDDIES || t == Keys.G_CYVOTRA_BUDDIES || t == Keys.G_SKYPEOUT_BUDDIES) && Network.Get(contactObjectID)?.Tag is string id && Buddies.SetBuddy(r.Engine.Me, id, true));

        public bool RemoveContact67(uint contactObjectID) => this.Do(r => r.Tag is uint t && (t == Keys.G_ALL_BUDDIES || t == Keys.G_CYVOTRA_BUDDIES || t == Keys.G_SKYPEOUT_BUDDIES) && Network.Get(contactObjectID)?.Tag is string id && Buddies.SetBuddy(r.Engine.Me, id, false));

        public bool CanAddContact76(uint contactObjectID) => this.Do(r => r.Tag is uint t && (t == Keys.G_ALL_BUDDIES || t == Keys.G_CYVOTRA_BUDDIES || t == Keys.G_SKYPEOUT_BUDDIES));

        public bool CanRemoveContact70() => this.CanAddContact76(0);
    }
}
