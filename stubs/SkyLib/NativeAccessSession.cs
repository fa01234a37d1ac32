// Stand-in for the native engine's AccessSession object (SkyLibInterop.IAccessSession); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A AccessSession object whose members answer defaults.</summary>
    public sealed class NativeAccessSession : NativeObject, IAccessSession
    {
    }
}
