/*
 * Drives group conversations from hal's phone. Each test builds a group with GroupOf, acts through
 * Run commands, then checks the screen and what the far ends report through Phone.As. Contacts are
 * picked by the list index shown beside their full names, and NameOf derives those names from
 * account names. Far ends learn of changes only after the app acts, so their views are polled with
 * Eventually rather than read once.
 */
namespace ElroTo.Tests
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// Jobs 7, 19, 20, 21 and 22: group conversations, from picking contacts to leaving, through the pages as the host
    /// opens them; hal is the phone's user, the far ends are his contacts.
    /// </summary>
    public class GroupTests
    {
        [Fact]
        public void PickingTwoContactsOpensAGroupWithBoth()
        {
            using (var session = GroupOf("ida", "jon"))
            {
                session.WaitFor("== GroupConversationPage ==");
                session.WaitFor("\"Ida Irving, Jon Jones\"");
                // Jon's view of the group lists its members after the colon, with hal beside the
                // two picked contacts.
                Assert.True(Eventually(() => session.Phone.As("jon").SeesGroup().EndsWith(": hal, ida, jon")));
            }
        }

        [Fact]
        public void AGroupMessageReachesBothAndTheirRepliesShowWithTheirAuthors()
        {
            using (var session = GroupOf("kim", "lea"))
            {
                session.Run("type MessageTextBox hello all");
                session.Run("tap SendButton");
                // The far ends see hal's message under his account name, while the app shows the
                // replies below with each author's full name.
                Assert.True(Eventually(() => session.Phone.As("kim").Received.Contains("hal: hello all") && session.Phone.As("lea").Received.Contains("hal: hello all")));

                session.Run("as kim reply hi from kim");
                session.Run("as lea reply hi from lea");

                session.WaitFor("Kim Kelly | hi from kim");
                session.WaitFor("Lea Lewis | hi from lea");
            }
        }

        [Fact]
        public void AddingAPersonToTheGroupListsThemAndTheySeeTheGroup()
        {
            using (var session = GroupOf("max", "ned"))
            {
                session.Run("as oli login");
                session.Run("appbar add people");
                Pick(session, "Oli Owens");
                session.Run("appbar add people");
                session.WaitFor("\"Max Moore, Ned Nolan, Oli Owens\"");

                // Index 1 of the conversation pivot lists the participants by index, full name and
                // account; Oli is added last, at index 2.
                session.Run("select ConversationPivot 1");
                session.WaitFor("2: Oli Owens | oli");
                Assert.True(Eventually(() => session.Phone.As("oli").SeesGroup().EndsWith(": hal, max, ned, oli")));
            }
        }

        [Fact]
        public void TheTopicSetIsTheGroupsNameForBothFarEnds()
        {
            using (var session = GroupOf("pam", "rex"))
            {
                session.Run("appbar set topic");
                session.Run("type TopicTextBox Weekend plans");
                session.Run("appbar save");

                session.WaitFor("[GroupNameTextBlock] TextBlock \"Weekend plans\"");
                Assert.True(Eventually(() => new[] { "pam", "rex" }.All(far => session.Phone.As(far).SeesGroup().StartsWith("Weekend plans: "))));
            }
        }

        [Fact]
        public void LeavingTheGroupGoesBackAndTheFarEndsSeeItGone()
        {
            using (var session = GroupOf("sam", "tia"))
            {
                session.Run("appbar leave conversation");

                session.WaitFor("== HomePage ==");
                // Once hal has left, each far end's member list holds only the two of them.
                Assert.True(Eventually(() => new[] { "sam", "tia" }.All(far => session.Phone.As(far).SeesGroup().EndsWith(": sam, tia"))));
            }
        }

        /// <summary>Signs the far ends and hal in, and starts a group with them from the messages pivot's new chat.</summary>
        private static PhoneSession GroupOf(string first, string second)
        {
            var session = PhoneSession.SignedIn("hal", "halpass");
            session.Run("as " + first + " login");
            session.Run("as " + second + " login");
            // Tia Tate is the last of hal's contacts; waiting for her holds the steps below until
            // the contacts are on screen.
            session.WaitFor("Tia Tate");
            session.Run("select HomePivot 1");
            session.Run("appbar new chat");
            Pick(session, NameOf(first));
            Pick(session, NameOf(second));
            // Add people on the picker confirms both picks and opens the group page.
            session.Run("appbar add people");
            session.WaitFor("== GroupConversationPage ==");
            return session;
        }

        /// <summary>Picks a contact by its name in the contacts selection list.</summary>
        private static void Pick(PhoneSession session, string name)
        {
            var screen = session.WaitFor(name);
            // The list shows each contact as its index, a colon and its name, and the regex reads
            // that index; a line "3: Kim Kelly" selects item 3.
            session.Run("select AllContactsListBox " + Regex.Match(screen, @"(\d+): " + name).Groups[1].Value);
        }

        private static string NameOf(string account)
        {
            // Capitalises the first letter and takes the first full name that starts with the
            // result, so "kim" becomes "Kim" and then "Kim Kelly". An account with no match makes
            // First throw, and an empty account fails on account[0].
            return new[] { "Ida Irving", "Jon Jones", "Kim Kelly", "Lea Lewis", "Max Moore", "Ned Nolan", "Pam Price", "Rex Reed", "Sam Scott", "Tia Tate" }
                .First(name => name.StartsWith(char.ToUpperInvariant(account[0]) + account.Substring(1)));
        }
    }
}
