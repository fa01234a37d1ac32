/*
 * Tests the one-to-one conversation page: sending and receiving, links, paging back through older
 * messages, the profile pivot, contact requests and blocking. The far end is a second account
 * driven by "as" commands or by session.Phone.As(name), whose Received, Sees and Say give its own
 * view directly. OpenRequest leaves a session with a requester's conversation open and accept and
 * block on its app bar, and three tests start from it; the caller disposes the session it returns.
 */
namespace ElroTo.Tests
{
    using System;
    using System.Text.RegularExpressions;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// Jobs 8, 9, 16, 17 and the block of 18: the one-to-one conversation page as the host opens it, with the far end signed in.
    /// </summary>
    public class ConversationTests
    {
        [Fact]
        public void SentMessagesReachTheFarEndInOrderAndItsReplyWithALinkShowsAndStays()
        {
            using (var session = PhoneSession.SignedIn("una", "unapass"))
            {
                session.Run("as val login");
                session.Run("select ContactsListBox 0");
                session.WaitFor("== ConversationPage ==");
                // Send must be disabled while the message box is empty.
                session.WaitFor("[SendButton] Button \"send\" (disabled)");

                session.Run("type MessageTextBox first");
                session.Run("tap SendButton");
                session.Run("type MessageTextBox second");
                session.Run("tap SendButton");
                // Waits until exactly two messages reach Val's end, then checks that they came in
                // sending order, each written as sender: text.
                Assert.True(Eventually(() => session.Phone.As("val").Received.Count == 2));
                Assert.Equal(new[] { "una: first", "una: second" }, session.Phone.As("val").Received);

                session.Run("as val say una see www.cyvotra.com");
                session.WaitFor("see www.cyvotra.com");
                session.Run("tap www.cyvotra.com");
                Assert.Contains("WebBrowserTask http://www.cyvotra.com/", session.Phone.Shown);

                session.Run("back");
                session.Run("select ContactsListBox 0");
                // Leaving and reopening the conversation must still show all three messages in
                // order; (.|\n)* lets the match cross lines, and the screen is given as the
                // failure message.
                Assert.True(Eventually(() => Regex.IsMatch(session.Phone.Screen(), "first(.|\n)*second(.|\n)*see www.cyvotra.com")), session.Phone.Screen());
            }
        }

        [Fact]
        public void LoadMoreBringsTheOlderMessagesOfTheSameSecondUntilNoneAreLeft()
        {
            using (var session = PhoneSession.SignedIn("lou", "loupass"))
            {
                session.Run("as moe login");
                for (int i = 1; i <= 21; i++)
                {
                    session.Phone.As("moe").Say("lou", "m" + i); // at once: several in a second (the engine's message times are whole seconds)
                }

                session.Run("select ContactsListBox 0");
                // The newest message, m21, must show along with LoadMoreButton before the button
                // is tapped.
                session.WaitFor("m21");
                session.WaitFor("[LoadMoreButton]");
                session.Run("tap LoadMoreButton");

                // One tap must bring the rest: row 0 must begin with the sender's name and m1, row
                // 1 must hold m2, and the button must be gone, so paging by whole-second times
                // must not drop messages that share a second.
                Assert.True(Eventually(() => Regex.IsMatch(session.Phone.Screen(), @"0: Moe Marsh \| m1 \|.*\n    1: m2 \|") && !session.Phone.Screen().Contains("[LoadMoreButton]")), session.Phone.Screen());
            }
        }

        [Fact]
        public void ProfilePivotShowsTheFarEndsNameMoodAndAvailability()
        {
            using (var session = PhoneSession.SignedIn("wil", "wilpass"))
            {
                session.Run("as xan login");
                session.Run("as xan mood out sailing");
                session.Run("select ContactsListBox 0");
                // The mood is set before the conversation opens; pivot 1 is the profile.
                session.Run("select ConversationPivot 1");

                var screen = session.WaitFor("[ProfileMoodMessage] TextBlock \"out sailing\"");
                Assert.Contains("[ProfileRealName] TextBlock \"Xan Xu\"", screen);
                Assert.Contains("[ProfileAvailability] TextBlock \"Online\"", screen);
            }
        }

        [Fact]
        public void SearchResultThatIsNoBuddyGetsAContactRequestPendingUntilAccepted()
        {
            using (var session = PhoneSession.SignedIn("yul", "yulpass"))
            {
                session.Run("as kai login");
                session.Run("appbar add people");
                session.Run("tap AddDirectory");
                session.Run("type searchTextBox Kerr");
                session.Run("key searchTextBox Enter");
                session.WaitFor("Kai Kerr");
                session.Run("select ResultsListBox 0");
                session.Run("appbar add contact");
                session.Run("type RequestMessageTextBox hello kai");
                string seen = session.Run("tap SendRequestButton");

                // seen starts with what the send printed and adds each later screen, so Kai's
                // alert line is found even if it was printed only once.
                Assert.True(Eventually(() => (seen += session.Phone.Screen()).Contains("far end: kai got an alert from yul: hello kai")));
                session.WaitFor("appbar: resend contact request");
                session.Run("back");
                session.Run("back");
                // Two backs lead to the list, where Kai must show as pending until he accepts.
                session.WaitFor("Kai Kerr | Contact request pending");

                session.Run("as kai accept yul");

                session.WaitFor("Kai Kerr | Online");
            }
        }

        [Fact]
        public void AcceptingARequestMakesTheFarEndABuddy()
        {
            using (var session = OpenRequest("pip", "roo"))
            {
                session.Run("appbar accept");
                session.Run("back");

                session.WaitFor("Roo Rowe | Online");
                // Roo's view of Pip must begin with ONLINE once the request is accepted.
                Assert.True(Eventually(() => session.Phone.As("roo").Sees("pip").StartsWith("ONLINE")));
            }
        }

        [Fact]
        public void BlockingARequestPutsTheFarEndInTheBlockedList()
        {
            using (var session = OpenRequest("sol", "taz"))
            {
                session.Run("appbar block");
                session.WaitFor("== HomePage ==");
                // Blocking returns to the home page, and pivot 0 is selected there so its app bar
                // can open the blocked list.
                session.Run("select HomePivot 0");
                session.Run("appbar view blocked contacts");

                session.WaitFor("Taz Tully | taz");
            }
        }

        [Fact]
        public void ABlockedRequestersConversationAndLaterMessagesDoNotReachTheOneWhoBlocked()
        {
            using (var session = OpenRequest("nia", "ole"))
            {
                session.Run("appbar block");
                session.WaitFor("== HomePage ==");
                session.Run("as ole say nia did you get my request?");
                // The wait gives Ole's later message time to arrive before the messages pivot is
                // read.
                session.Run("wait 1");

                var screen = session.Run("select HomePivot 1");
                // No row may follow the MessagesListBox line, so neither the request nor the later
                // message is listed, and no unread badge may show.
                Assert.DoesNotMatch(@"\[MessagesListBox\] ListBox\r?\n    ", screen);
                Assert.DoesNotContain("NotificationBadgeCount", screen);
            }
        }

        /// <summary>Signs in, has the far end ask to be a contact, and opens its request from the messages list.</summary>
        private static PhoneSession OpenRequest(string name, string far)
        {
            // Passwords follow the pattern name plus pass, as in the other tests.
            var session = PhoneSession.SignedIn(name, name + "pass");
            session.Run("as " + far + " login");
            // The far end signs in and sends a contact request with the text add me.
            session.Run("as " + far + " request " + name + " add me");
            session.Run("select HomePivot 1");
            // Pivot 1 is the messages list, where the request must appear as row 0 naming the
            // requester.
            session.WaitFor("0: " + far);
            session.Run("select MessagesListBox 0");
            session.WaitFor("== ConversationPage ==");
            // The request's conversation must offer accept and block on its app bar.
            session.WaitFor("appbar: accept | block");
            // The session is returned open, and each caller disposes it with using.
            return session;
        }
    }
}
