// Stand-in for SkyLibInterop.ITerm of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of a search term (a metatag with a condition); ComSkyLib only casts to it.</summary>
    public interface ITerm
    {
    }
}
