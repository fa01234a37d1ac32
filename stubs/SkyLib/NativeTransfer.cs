// Stand-in for the native engine's Transfer object (SkyLibInterop.ITransfer); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A Transfer object whose members answer defaults.</summary>
    public sealed class NativeTransfer : NativeObject, ITransfer
    {
    }
}
