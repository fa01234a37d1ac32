// Stand-in for SkyLibInterop.IVideo of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Video object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IVideo
    {
        uint GetCurrentVideoDevice471(out string deviceName, out string devicePath) { deviceName = default; devicePath = default; return default; }
        void SelectVideoSource473(uint mediaType, string webcamName, string devicePath, bool updateSetup) { }
        void SetRemoteRendererId475(uint id) { }
        void SetScreenCaptureRectangle469(int x0, int y0, uint width, uint height, int monitorNumber, uint windowHandle) { }
        void SetVideoConsumptionProperties474(uint renderedWidth, uint renderedHeight) { }
        void Start472() { }
        void Stop470() { }
    }
}
