/*
 * Contact fields a search can match; FullName is 0, the default.
 */
namespace Cyvotra.Services.Enums
{
    public enum ContactSearchProperty
    {
        FullName = 0,
        PhoneHome = 1,
        PhoneMobile = 2,
        PhoneOffice = 3,
        PhonePSTN = 4
    }
}
