// Stand-in for SkyLibInterop.IContact of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Contact object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IContact
    {
        bool AssignSpeedDial59(string dial) { return default; }
        bool CopyLocalDataFrom41(uint fromContactObjectID) { return default; }
        bool GetAvatar49(out byte[] avatar) { avatar = default; return default; }
        uint GetCapabilityStatus58(uint capability, bool queryServer) { return default; }
        uint GetContactType57() { return default; }
        string GetIdentity53() { return default; }
        void GetKnownRemoteVersions50(out string[] versions) { versions = default; }
        bool GetProfileAttachment46(string attachmentID, out byte[] attachment) { attachment = default; return default; }
        void GetUnifiedMasters52(out uint[] masterObjectIDList) { masterObjectIDList = default; }
        void GetUnifiedServants48(out uint[] servantObjectIDList) { servantObjectIDList = default; }
        string GetVerifiedCompany39() { return default; }
        string GetVerifiedEmail43() { return default; }
        bool GiveDisplayName62(string name) { return default; }
        bool HasAuthorizedMe47() { return default; }
        bool HasCapability61(uint capability, bool queryServer) { return default; }
        bool IgnoreAuthRequest42() { return default; }
        bool IsMemberOf60(uint groupObjectID) { return default; }
        bool IsMemberOfHardwiredGroup56(uint groupType) { return default; }
        bool OpenConversation40(ref IConversation conversation) { return default; }
        void RefreshProfile54() { }
        bool SendAuthRequest51(string message, uint extras_bitmask) { return default; }
        bool SetBlocked45(bool blocked, bool abuse) { return default; }
        bool SetBuddyStatus55(bool isMyBuddy, bool syncAuth) { return default; }
        bool SetPhoneNumber44(uint num, string label, string number) { return default; }
    }
}
