/*
 * Login outcomes; None (0) is the default, and the rest name why authentication ended.
 */
namespace Cyvotra.Services
{
    public enum AuthenticationState
    {
        None = 0,
        UserNameOrPasswordIncorrect = 1,
        NetworkError = 2,
        LoginTimedOut = 3,
        LoggedOut = 4,
        AccountSuspended = 5,
        PasswordHasChanged = 6
    }
}
