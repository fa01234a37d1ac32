// Stand-in for SkyLibInterop.IAccessSession of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native AccessSession object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IAccessSession
    {
        void DetectHotspot4() { }
        bool Login2() { return default; }
        void Logout1() { }
        void NotifyWifiChanged3(byte[] accessPointMAC, string accessPointSSID, byte[] deviceMAC) { }
    }
}
