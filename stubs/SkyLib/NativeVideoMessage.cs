// Stand-in for the native engine's VideoMessage object (SkyLibInterop.IVideoMessage); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A VideoMessage object whose members answer defaults.</summary>
    public sealed class NativeVideoMessage : NativeObject, IVideoMessage
    {
    }
}
