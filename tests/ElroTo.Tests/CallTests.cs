/*
 * Drives the app through a PhoneSession signed in as one test account, sending it text commands
 * such as tap, select, type, appbar, back and lock, and reading the screen text the host prints
 * back. Commands starting with "as" act for a second account on the engine's network. Calls, tones
 * and messages show up later than the command that causes them, so each test waits for screen text
 * with WaitFor or checks a condition through Eventually before asserting. Each session is disposed
 * by its using block when the test ends.
 */
namespace ElroTo.Tests
{
    using System.Text.RegularExpressions;
    using ComSkyLib;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// Jobs 6, 10, 11, 12, 13 and 27: calls on ConversationPage and DialPadPage as the host opens them, with the far end on
    /// the engine's network.
    /// </summary>
    public class CallTests
    {
        [Fact]
        public void OutgoingCallIsAnsweredTakesADtmfKeyAndHangsUpForBoth()
        {
            // The call goes to row 0 of Cara's contacts, which the test expects to be Cody once he
            // has signed in.
            using (var session = PhoneSession.SignedIn("cara", "carapass"))
            {
                session.Run("as cody login");
                session.Run("select ContactsListBox 0");
                session.Run("appbar call");
                session.WaitFor("calling...");

                session.Run("as cody answer");
                // Waits for a quoted text beginning 00:0, as a call time such as 00:03 would read,
                // before checking that Cody's side of the call is live.
                session.WaitFor("\"00:0");
                Assert.Equal(Conversation.LOCAL_LIVESTATUS.IM_LIVE, session.Phone.As("cody").CallStatusWith("cara"));
                session.Run("tap InCallDialPadButton");
                var heard = session.Run("tap DialPadButton5");
                // heard starts with what the tap printed, and each check adds the current screen,
                // so the tone line counts even if it was printed once and is gone by the next
                // look.
                Assert.True(Eventually(() => (heard += session.Phone.Screen()).Contains("cody hears the tone DTMF_5")));

                session.Run("tap EndCallButton");
                Assert.True(Eventually(() => session.Phone.As("cody").CallStatusWith("cara") != Conversation.LOCAL_LIVESTATUS.IM_LIVE));
                // After hanging up, the normal app bar with its video call entry must be back and
                // the in-call app bar gone.
                Assert.True(Eventually(() => { var screen = session.Phone.Screen(); return screen.Contains("appbar: video call") && !screen.Contains("[InCallAppBar]"); }));
            }
        }

        [Fact]
        public void IncomingCallWhileLockedIsAnsweredAfterUnlocking()
        {
            using (var session = PhoneSession.SignedIn("ines", "inespass"))
            {
                session.Run("as ivan login");
                session.Run("lock");
                session.Run("as ivan call ines");
                session.Run("unlock");
                // The incoming call screen is awaited only after unlocking, so the call placed
                // while the phone was locked must still be waiting when the lock is removed.
                session.WaitFor("incoming call");

                session.Run("tap AnswerCallButton");

                session.WaitFor("[InCallAppBar]");
                Assert.Equal(Conversation.LOCAL_LIVESTATUS.IM_LIVE, session.Phone.As("ivan").CallStatusWith("ines"));
            }
        }

        [Fact]
        public void AnsweredCallGoesOnWhenTheUserLeavesItAndHomeShowsIt()
        {
            using (var session = PhoneSession.SignedIn("hugo", "hugopass"))
            {
                session.Run("as hana login");
                session.Run("as hana call hugo");
                session.WaitFor("incoming call");
                session.Run("tap AnswerCallButton");
                session.WaitFor("[InCallAppBar]");

                // Back leaves the call page, but the call must go on: home shows the caller's name
                // with IsInCall=True in the printed block that WaitFor returns.
                session.Run("back");

                Assert.Contains("IsInCall=True", session.WaitFor("[callerId] TextBlock \"Hana Hart\""));
                Assert.Equal(Conversation.LOCAL_LIVESTATUS.IM_LIVE, session.Phone.As("hana").CallStatusWith("hugo"));
            }
        }

        [Fact]
        public void VideoCallFramesReachTheRenderer()
        {
            using (var session = PhoneSession.SignedIn("vera", "verapass"))
            {
                session.Run("as vito login");
                session.Run("select ContactsListBox 0");
                session.Run("appbar video call");

                session.Run("as vito answer");

                // The frame rate after "at" must start with a digit from 1 to 9, so a renderer
                // that shows the size but no frames yet does not pass.
                Assert.True(Eventually(() => Regex.IsMatch(session.Phone.Screen(), @"video: Rendering 640x480 at [1-9]"), 10));
            }
        }

        [Fact]
        public void DialPadSendsEmergencyNumbersToThePhoneAndOthersAreRefusedForCredit()
        {
            using (var session = PhoneSession.SignedIn("pia", "piapass"))
            {
                session.Run("appbar dial pad");
                session.Run("tap SelectedCountryButton");
                // The third country in CountryList is chosen; the expected +1911 shows its code to
                // be +1, and the emergency number goes to the phone's own call task.
                session.Run("select CountryList 2");
                session.Run("type numberBox 911");
                session.Run("tap CallButton");
                Assert.Contains("PhoneCallTask +1911", session.Phone.Shown);

                // Typing nothing empties the number box, and the digits are then entered on the
                // dial pad keys, one tap for each character of 5550123.
                session.Run("type numberBox ");
                foreach (var key in "5550123")
                {
                    session.Run("tap Button" + key);
                }

                session.Run("tap CallButton");

                // MessageBox can be null, hence the empty-string fallback; a number that is not an
                // emergency number must be refused with the message about credit.
                Assert.True(Eventually(() => (session.Phone.MessageBox ?? string.Empty).Contains("Cyvotra Credit")));
            }
        }

        [Fact]
        public void MessageDuringACallShowsTheToastAndVibratesAndTappingItOpensTheChat()
        {
            using (var session = PhoneSession.SignedIn("tara", "tarapass"))
            {
                session.Run("as tom login");
                session.Run("select ContactsListBox 0");
                session.Run("appbar call");
                session.Run("as tom answer");
                session.WaitFor("[InCallAppBar]");

                var shown = session.Run("as tom say tara are you there");
                // shown collects the output of the far end's message and each later screen, so the
                // vibration line is found even if it was printed only once.
                Assert.True(Eventually(() => (shown += session.Phone.Screen()).Contains("phone vibrates")));
                session.WaitFor("[MessageBlockStack] StackPanel\n    0: are you there");
                session.Run("tap ToastControl");

                // Tapping the toast must open the conversation on its Chats pivot.
                session.WaitFor("SelectedPivot=Chats");
            }
        }
    }
}
