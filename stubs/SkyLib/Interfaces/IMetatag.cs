// Stand-in for SkyLibInterop.IMetatag of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Metatag object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IMetatag
    {
        uint GetAllocedSize181() { return default; }
        byte[] GetBinValue183() { return default; }
        uint GetIntValue178() { return default; }
        uint GetKey179() { return default; }
        uint GetMetatagType180() { return default; }
        string GetStrValue177() { return default; }
        bool IsNull182() { return default; }
    }
}
