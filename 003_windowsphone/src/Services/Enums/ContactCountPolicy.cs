/*
 * Contact counting policy; None is 0 and therefore the default.
 */
namespace Cyvotra.Services.Enums
{
    public enum ContactCountPolicy
    {
        None = 0,
        AuthorizedContactOnly = 1
    }
}
