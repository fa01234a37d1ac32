// Stand-in for SkyLibInterop.IPriceQuote of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native PriceQuote object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IPriceQuote
    {
        bool Accept218() { return default; }
        uint GetReferredObjectID219() { return default; }
        bool Reject217() { return default; }
    }
}
