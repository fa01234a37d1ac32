/*
 * Follows the app from its first start through sign in, sign out and reactivation, reading the
 * page name each screen shows. Fresh starts from a new install, while Again reuses the store of
 * the session closed before it, which is how automatic sign-in is checked.
 */
namespace ElroTo.Tests
{
    using System;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// Jobs 1, 2, 3 and 28: the start, sign in, sign out and the app's lifecycle, through App and the pages as the host starts them.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsTheTermsAndAcceptingOpensTheLoginPage()
        {
            using (var session = PhoneSession.Fresh())
            {
                session.WaitFor("Accept_button");

                Assert.Contains("== LoginPage ==", session.Run("tap Accept_button"));
            }
        }

        [Fact]
        public void WrongPasswordSaysSoAndStaysThenTheRightOneOpensHome()
        {
            using (var session = PhoneSession.Fresh())
            {
                session.WaitFor("Accept_button");
                session.Run("tap Accept_button");
                session.Run("type UsernameTextBox ben");
                session.Run("type PasswordBox wrong");
                session.Run("tap SignInButton");
                // A wrong password leaves a message box open; answering it returns the screen,
                // which must still be the login page.
                Assert.Contains("incorrect", session.Phone.MessageBox);
                Assert.Contains("== LoginPage ==", session.Run("answer OK"));

                session.Run("type PasswordBox benpass");
                session.Run("tap SignInButton");

                session.WaitFor("== HomePage ==");
            }
        }

        [Fact]
        public void NextStartSignsInAutomatically()
        {
            // The session is disposed at once rather than in a using block, so the first run has
            // closed before Again starts on its store.
            PhoneSession.SignedIn("ben", "benpass").Dispose();

            using (var session = PhoneSession.Again())
            {
                session.WaitFor("== HomePage ==");
            }
        }

        [Fact]
        public void SignOutFromHomeReturnsToTheLoginPage()
        {
            using (var session = PhoneSession.SignedIn("ben", "benpass"))
            {
                session.Run("appbar sign out");
                // A confirmation may or may not appear, so it is answered only when it is open.
                if (session.Phone.MessageBox != null)
                {
                    session.Run("answer OK");
                }

                session.WaitFor("== LoginPage ==");
            }
        }

        [Fact]
        public void SignInElsewhereSignsTheAppOut()
        {
            using (var session = PhoneSession.SignedIn("cat", "catpass"))
            {
                // Signing cat in from another end ends the app's own sign-in.
                session.Run("as cat login");

                session.WaitFor("== LoginPage ==");
            }
        }

        [Fact]
        public void TombstonedActivationSignsInAgain()
        {
            using (var session = PhoneSession.SignedIn("ben", "benpass"))
            {
                session.Run("lock");
                session.Run("unlock");
                session.Run("deactivate");
                session.Run("activate tombstoned");

                session.WaitFor("== HomePage ==");
                session.Run("as ann login");
                // Ann has ben as a contact, so her seeing him online shows that the engine signed
                // in again, not only that the home page came back.
                Assert.True(Eventually(() => session.Phone.As("ann").Sees("ben").StartsWith("ONLINE")));
            }
        }
    }
}
