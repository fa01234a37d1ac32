/*
 * Account connection phases numbered from 1, so default(AccountStatus), which is 0, names no
 * member.
 */
namespace Cyvotra.Services
{
    public enum AccountStatus
    {
        LoggedOut = 1,
        LoggedOutAndPasswordSaved = 2,
        ConnectingToP2P = 3,
        ConnectingToServer = 4,
        LoggingIn = 5,
        Initializing = 6,
        LoggedIn = 7,
        LoggingOut = 8
    }
}
