// Stand-in for the native engine's PriceQuote object (SkyLibInterop.IPriceQuote); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A PriceQuote object whose members answer defaults.</summary>
    public sealed class NativePriceQuote : NativeObject, IPriceQuote
    {
    }
}
