// Stand-in for SkyLibInterop.IContactSearch of the native engine, with the signatures of ComSkyLib's (001_Code) call sites.
namespace SkyLibInterop
{
    /// <summary>Interface of the native ContactSearch object; members that no job reaches keep these default bodies and answer defaults.</summary>
    public interface IContactSearch
    {
        bool AddEmailTerm79(string email, bool add_to_subs) { return default; }
        bool AddIntTerm85(uint prop, uint cond, uint value, bool add_to_subs) { return default; }
        bool AddLanguageTerm89(string language, bool add_to_subs) { return default; }
        bool AddMaxAgeTerm81(uint max_age_in_years, bool add_to_subs) { return default; }
        bool AddMinAgeTerm83(uint min_age_in_years, bool add_to_subs) { return default; }
        void AddOr84() { }
        bool AddStrTerm87(uint prop, uint cond, string value, bool add_to_subs) { return default; }
        void Extend78() { }
        void GetResults86(out uint[] contactObjectIDList, uint from, uint count) { contactObjectIDList = default; }
        bool IsValid82() { return default; }
        void Release88() { }
        void SetListener(IContactSearchListener listener) { }
        void Submit80() { }
    }
}
