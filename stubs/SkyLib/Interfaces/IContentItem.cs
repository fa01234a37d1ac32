// Stand-in for SkyLibInterop.IContentItem of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ContentItem object; ComSkyLib only casts to it.</summary>
    public interface IContentItem
    {
    }
}
