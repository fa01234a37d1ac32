// Stand-in for the native engine's Sms object (SkyLibInterop.ISms); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A Sms object whose members answer defaults.</summary>
    public sealed class NativeSms : NativeObject, ISms
    {
    }
}
