/*
 * Kinds of contact identity; Unrecognized is 0, so an unset value reads as unrecognized.
 */
namespace Cyvotra.Services
{
    public enum ContactType
    {
        Unrecognized = 0,
        Cyvotra = 1,
        Pstn = 2,
        EmergencyPstn = 3,
        FreePstn = 4,
        UndisclosedPstn = 5,
        External = 6,
        Xmpp = 7,
        Native = 8
    }
}
