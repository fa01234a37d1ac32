// Stand-in for SkyLibInterop.IContactGroup of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ContactGroup object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IContactGroup
    {
        bool AddContact73(uint contactObjectID) { return default; }
        bool AddConversation71(uint conversationObjectID) { return default; }
        bool CanAddContact76(uint contactObjectID) { return default; }
        bool CanAddConversation74(uint conversationObjectID) { return default; }
        bool CanRemoveContact70() { return default; }
        bool CanRemoveConversation68() { return default; }
        bool Delete72() { return default; }
        void GetContacts65(out uint[] contactObjectIDList) { contactObjectIDList = default; }
        void GetConversations69(out uint[] conversationObjectIDList) { conversationObjectIDList = default; }
        bool GiveDisplayName64(string name) { return default; }
        bool GiveSortOrder75(uint sortOrder) { return default; }
        bool RemoveContact67(uint contactObjectID) { return default; }
        bool RemoveConversation66(uint conversationObjectID) { return default; }
        void SetListener(IContactGroupListener listener) { }
    }
}
