namespace ElroTo.Tests
{
    using System;
    using System.Linq;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// Jobs 4, 5 and 6: the home page's contacts and their filter, the recent conversations, and the unread badge,
    /// through HomePage as the host shows it.
    /// </summary>
    public class HomeTests
    {
        [Fact]
        public void ContactsListsEveryBuddyAndTheFiltersShowTheOnlineOnesAndThePhoneBook()
        {
            using (var session = PhoneSession.SignedIn("uma", "umapass"))
            {
                // Both are offline until vic signs in below.
                session.WaitFor("Wes Webb | Offline");
                session.WaitFor("Vic Vance | Offline");

                session.Run("as vic login");
                session.Run("tap FilterButton");
                session.Run("tap AvailableFilterButton");

                session.WaitFor("[FilterButton] Button \"online\"");
                // Only Vic may be listed, because Wes never signs in.
                Assert.True(Eventually(() => Section(session.Phone.Screen(), "ContactsListBox").SequenceEqual(new[] { "0: Vic Vance | Online" })), session.Phone.Screen());

                session.Run("tap FilterButton");
                session.Run("tap NativeFilterButton");

                // The phone book filter lists native contacts by number.
                session.WaitFor("Bob Baker | +447700900456");
            }
        }

        [Fact]
        public void AFarEndMessageComesToTheTopOfTheMessagesWithItsUnreadCount()
        {
            using (var session = PhoneSession.SignedIn("xia", "xiapass"))
            {
                session.Run("as yan login");
                session.Run("as zed login");
                session.Run("as yan say xia one");
                session.Run("as zed say xia two");
                // Zed's message is waited for, so the pause below puts "three" in a later second
                // than both earlier messages.
                session.WaitFor("Zed Zane | two |");

                session.Run("wait 1.1"); // the engine's message times are in whole seconds
                session.Run("as yan say xia three");

                Assert.True(Eventually(() =>
                {
                    var items = Section(session.Phone.Screen(), "MessagesListBox");
                    // Yan sent one and three, so he leads with 2 unread; Zed has 1.
                    return items.Length == 2 && items[0].StartsWith("0: Yan Yates | three |") && items[0].EndsWith("| 2") && items[1].EndsWith("| 1");
                }), session.Phone.Screen());
            }
        }

        [Fact]
        public void MarkAllReadClearsTheUnreadBadge()
        {
            using (var session = PhoneSession.SignedIn("amy", "amypass"))
            {
                session.Run("as bob login");
                session.Run("as bob say amy hello");
                session.WaitFor("[NotificationBadgeCount] TextBlock \"1\"");

                session.Run("select HomePivot 1");
                session.Run("appbar mark all as read");

                Assert.True(Eventually(() => !session.Phone.Screen().Contains("NotificationBadgeCount")), session.Phone.Screen());
                Assert.DoesNotContain(Section(session.Phone.Screen(), "MessagesListBox"), item => item.EndsWith("| 1"));
            }
        }

        [Fact]
        public void StatusShowsWhenThePhoneHasNoNetwork()
        {
            using (var session = PhoneSession.SignedIn("gil", "gilpass"))
            {
                // The finally turns the network back on even if the wait fails, before Dispose
                // runs.
                try
                {
                    session.Run("network off");
                    session.WaitFor("[NetworkStatus] TextBlock \"Not connected\"");
                }
                finally
                {
                    session.Run("network on");
                }

                session.WaitFor("[NetworkStatus] TextBlock \"Connected\"");
            }
        }

        /// <summary>The items that the screen lists under a named list.</summary>
        private static string[] Section(string screen, string listName)
        {
            // Items are the lines indented by four spaces under "[name]", up to the first line
            // that is not indented; \r is trimmed for either line ending. A missing or empty list
            // gives an empty array.
            return screen.Split('\n')
                .Select(line => line.TrimEnd('\r'))
                .SkipWhile(line => !line.StartsWith("[" + listName + "]"))
                .Skip(1)
                .TakeWhile(line => line.StartsWith("    "))
                .Select(line => line.Trim())
                .ToArray();
        }
    }
}
