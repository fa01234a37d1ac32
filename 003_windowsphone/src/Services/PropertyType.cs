/*
 * Property identifiers with explicit, non-contiguous values; the number is what identifies each
 * property. CallForwarding (308) is declared after CyvotraOutPrecision (3217), so declaration
 * order is not numeric order, and no member is 0.
 */
namespace Cyvotra.Services
{
    public enum PropertyType
    {
        CyvotraName = 16,
        FullName = 20,
        Birthday = 29,
        Gender = 33,
        Languages = 36,
        Country = 40,
        Province = 44,
        City = 48,
        PhoneHome = 52,
        PhoneOffice = 56,
        PhoneMobile = 60,
        Emails = 64,
        Homepage = 68,
        AboutMe = 72,
        MoodMessage = 104,
        Timezone = 109,
        ContactAvatarImage = 150,
        AccountStatus = 281,
        CyvotraOutBalanceCurrency = 296,
        CyvotraOutBalance = 301,
        CyvotraInNumbers = 304,
        CentralBuddyListSyncStatus = 317,
        CyvotraOutPrecision = 3217,
        CallForwarding = 308
    }
}
