/*
 * Kind of a contact phone number; Home is 0, the default.
 */
namespace Cyvotra.Services
{
    public enum ContactPhoneNumberType
    {
        Home = 0,
        Office = 1,
        Mobile = 2,
        Other = 3
    }
}
