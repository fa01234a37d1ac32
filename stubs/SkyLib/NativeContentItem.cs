// Stand-in for the native engine's ContentItem object (SkyLibInterop.IContentItem); no job reaches it, so its members answer defaults.
namespace SkyLibInterop
{
    /// <summary>A ContentItem object whose members answer defaults.</summary>
    public sealed class NativeContentItem : NativeObject, IContentItem
    {
    }
}
