/*
 * Checks the signed-in user's own pages: the profile's values and links, editing mood and picture,
 * the automatic sign-in setting and uploading the engine log from the debug page. Tests that need
 * state across starts close one session before PhoneSession.Again starts the next on the same
 * store.
 */
namespace ElroTo.Tests
{
    using System.IO;
    using System.Linq;
    using PhoneHost;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// Jobs 23, 24, 25 and 26: my profile and account, editing mood and picture, settings, and the debug page's log upload,
    /// through the pages as the host opens them.
    /// </summary>
    public class ProfileTests
    {
        /// <summary>Answers the message boxes that follow one another (every debug page opened tells of each upload).</summary>
        private static void AnswerAll(PhoneSession session)
        {
            // Each pass waits up to a second for a box and answers it positively. The loop ends at
            // the first second without a box, so it always costs at least one second.
            while (Eventually(() => session.Phone.MessageBox != null, 1))
            {
                session.Phone.Answer(true);
            }
        }

        [Fact]
        public void ProfileShowsTheAccountsValuesAndItsLinksOpenTheBrowser()
        {
            using (var session = PhoneSession.SignedIn("dan", "danpass"))
            {
                var screen = session.Run("tap MeButton");
                Assert.Contains("[FullNameTextBlock] TextBlock \"Dan Dawson\"", screen);
                Assert.Contains("[CyvotraNameTextBlock] TextBlock \"dan\"", screen);
                Assert.Contains("[CreditText] TextBlock \"EUR0.00\"", screen);

                session.Run("tap CreditSlab");

                // The credit link is checked through Phone.Shown, where it appears as a browser
                // task naming credit.
                Assert.Contains(session.Phone.Shown, s => s.StartsWith("WebBrowserTask ") && s.Contains("credit"));
            }
        }

        [Fact]
        public void NewMoodAndPictureAreSeenByTheFarEnd()
        {
            var picture = Path.Combine(Path.GetTempPath(), "elroto-profile-picture.jpg");
            // A four-byte file is enough here, since the far end is only checked for a non-empty
            // picture.
            File.WriteAllBytes(picture, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            using (var session = PhoneSession.SignedIn("pete", "petepass"))
            {
                // Quin, Pete's contact, signs in so that he can report how Pete looks to him.
                session.Run("as quin login");
                session.Run("tap MeButton");
                session.Run("tap ProfileTapArea");
                session.Run("type MoodMessageTextBox Happy days");
                session.Run("photo " + picture);
                session.Run("tap ProfileImage");

                Assert.Contains("[MoodMessageTextBlock] TextBlock \"Happy days\"", session.Run("appbar save"));
                var seen = session.Run("as quin sees pete");
                Assert.Contains("quin sees pete: ONLINE 'Happy days' Pete Park", seen);
                // The far end's report must not show an empty picture.
                Assert.DoesNotContain("picture 0 bytes", seen);
            }
        }

        [Fact]
        public void AutomaticSignInTurnedOffShowsTheLoginPageOnTheNextStart()
        {
            using (var session = PhoneSession.SignedIn("dan", "danpass"))
            {
                session.Run("appbar settings");
                // The screen returned by the tap shows the switch without "(checked)", so the
                // setting is off when the session closes.
                Assert.DoesNotContain("(checked)", session.Run("tap AutomaticSignInToggleSwitch"));
            }

            // Again keeps the store the first run left, so the login page shows that the setting
            // was saved.
            using (var session = PhoneSession.Again())
            {
                session.WaitFor("== LoginPage ==");
            }
        }

        [Fact]
        public void UploadedEngineLogIsReceivedByTheLogServer()
        {
            using (var session = PhoneSession.SignedIn("dan", "danpass"))
            {
                session.Run("tap btnDebug");
                session.Run("tap EnableSkyLibLogs");
            }

            // This start runs with the setting the first run stored, which gives the debug page a
            // log to list.
            using (var session = PhoneSession.Again())
            {
                session.WaitFor("== HomePage ==");
                session.Run("tap btnDebug");
                session.Run("tap EnableSkyLibLogs");
                session.Run("back");
                session.Run("tap btnDebug");
                session.Run("select lstSkyLibLogs 0");
                session.Run("type txtUsername dev");
                session.Run("type txtPassword devpass");
                session.Run("tap btnUpload");
                session.Run("answer OK");

                session.WaitFor("Successfully uploaded log file SkyLib.");
                // The upload server records each file by its name followed by its size, ending in
                // " bytes)".
                Assert.Contains(Phone.UploadServer.Received, f => f.StartsWith("SkyLib.") && f.EndsWith(" bytes)"));
                AnswerAll(session);
            }
        }
    }
}
