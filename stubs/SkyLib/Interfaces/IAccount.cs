// Stand-in for SkyLibInterop.IAccount of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Account object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IAccount
    {
        void CancelServerCommit34() { }
        void ChangePassword21(string oldPassword, string newPassword, bool savePwd) { }
        void Delete22() { }
        void ExternalLoginResponse26(byte[] response) { }
        uint GetCapabilityStatus33(uint capability, out uint expiryTimestamp) { expiryTimestamp = default; return default; }
        uint GetContactObjectID24() { return default; }
        string GetDBPath27() { return default; }
        string GetPartnerChannelStatus11() { return default; }
        string GetSkypenameHash29() { return default; }
        uint GetStatusWithProgress28(out uint progress) { progress = default; return default; }
        void GetSubscriptionInfo19(out string[] name, out uint[] endtime, out uint[] status, out uint[] package_type, out uint[] service_type) { name = default; endtime = default; status = default; package_type = default; service_type = default; }
        string GetVerifiedCompany32() { return default; }
        string GetVerifiedEmail7() { return default; }
        void Login18(uint setAvailabilityTo) { }
        void LoginWithOAuth10(uint partner_id, string accessToken, string refreshToken, bool saveDataLocally) { }
        void LoginWithPassword14(string password, bool savePwd, bool saveDataLocally) { }
        void Logout31(bool clearSavedPwd) { }
        void ReconnectXMPP15() { }
        void Register6(string password, bool savePwd, bool saveDataLocally, string email, bool allowSpam) { }
        void SetAvailability16(uint availability) { }
        bool SetBinProperty20(uint propKey, byte[] value) { return default; }
        bool SetIntProperty30(uint propKey, uint value) { return default; }
        void SetPasswordSaved17(bool savePwd) { }
        bool SetProfileAttachment8(string attachmentID, byte[] attachment) { return default; }
        bool SetServersideIntProperty13(uint propKey, uint value) { return default; }
        bool SetServersideStrProperty9(uint propKey, string value) { return default; }
        void SetStandby12(bool standby) { }
        bool SetStrProperty25(uint propKey, string value) { return default; }
        void SetUIVersion23(string uiVersionString) { }
    }
}
