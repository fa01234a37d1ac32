/*
 * Reasons a session ended, numbered 0 to 25 without gaps, with None as the zero default. They
 * cover proxy, connection, database, credential, account and version failures as well as an
 * explicit logout.
 */
namespace Cyvotra.Services
{
    public enum NativeLogoutReason
    {
        None = 0,
        LogoutCalled = 1,
        HttpsProxyAuthFailed = 2,
        SocksProxyAuthFailed = 3,
        P2PConnectFailed = 4,
        ServerConnectFailed = 5,
        ServerOverloaded = 6,
        DatabaseInUse = 7,
        InvalidCyvotraName = 8,
        InvalidEmail = 9,
        UnacceptablePassword = 10,
        CyvotraNameTaken = 11,
        RejectedAsUnderage = 12,
        NoSuchIdentity = 13,
        IncorrectPassword = 14,
        TooManyLoginAttempts = 15,
        PasswordHasChanged = 16,
        PeriodicUicUpdateFailed = 17,
        DatabaseDiskFull = 18,
        DatabaseIOError = 19,
        DatabaseCorrupt = 20,
        DatabaseFailure = 21,
        InvalidAppId = 22,
        AppIdFailure = 23,
        UnsupportedVersion = 24,
        AccountSuspended = 25
    }
}
