// Stand-in for SkyLibInterop.ISearch of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native Search object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface ISearch
    {
        void AddTerm223(ITerm term) { }
        void Extend224() { }
        void GetResults225(out uint[] objectIDList, uint from, uint count) { objectIDList = default; }
        bool IsValid221() { return default; }
        void SetAgeRangeTerm222(uint minAgeInYears, uint maxAgeInYears) { }
    }
}
