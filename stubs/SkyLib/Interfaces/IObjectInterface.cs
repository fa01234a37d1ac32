// Stand-in for SkyLibInterop.IObjectInterface of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ObjectInterface object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IObjectInterface
    {
        byte[] GetBinProperty_0(uint propKey) { return default; }
        uint GetDbID189() { return default; }
        bool GetFilenameProperty199(uint propKey, out string value) { value = default; return default; }
        uint GetIntProperty196(uint propKey, uint defaultValue) { return default; }
        uint GetIntProperty198(uint propKey) { return default; }
        uint GetObjectID192() { return default; }
        bool GetProperty203(uint propKey, ref IMetatag metatag) { return default; }
        bool GetPropertyOrDefault200(uint propKey, ref IMetatag metatag) { return default; }
        string GetStrPropertyWithXmlStripped188(uint propKey, string defaultValue) { return default; }
        string GetStrProperty_0(uint propKey) { return default; }
        string GetStrProperty_1(uint propKey, string defaultValue) { return default; }
        bool SetExtendedProperty193(uint propKey, string value) { return default; }
        bool SetExtendedProperty195(uint propKey, uint value) { return default; }
        bool SetExtendedProperty197(IMetatag metatag) { return default; }
        void SetListener(IObjectInterfaceListener listener) { }
        void Unlink190() { }
    }
}
