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
            using (var session = PhoneSession.SignedIn("hal", "halpass"))
            {
                session.WaitFor("Jon Jones | Offline");
                session.WaitFor("Ivy Irwin | Offline");

                session.Run("as ivy login");
                session.Run("tap FilterButton");
                session.Run("tap AvailableFilterButton");

                session.WaitFor("[FilterButton] Button \"online\"");
                Assert.True(Eventually(() => Section(session.Phone.Screen(), "ContactsListBox").SequenceEqual(new[] { "0: Ivy Irwin | Online" })), session.Phone.Screen());

                session.Run("tap FilterButton");
                session.Run("tap NativeFilterButton");

                session.WaitFor("Bob Baker | +447700900456");
            }
        }

        [Fact]
        public void AFarEndMessageComesToTheTopOfTheMessagesWithItsUnreadCount()
        {
            using (var session = PhoneSession.SignedIn("kim", "kimpass"))
            {
                session.Run("as lee login");
                session.Run("as max login");
                session.Run("as lee say kim one");
                session.Run("as max say kim two");
                session.WaitFor("Max Moss | two |");

                session.Run("wait 1.1"); // the engine's message times are in whole seconds
                session.Run("as lee say kim three");

                Assert.True(Eventually(() =>
                {
                    var items = Section(session.Phone.Screen(), "MessagesListBox");
                    return items.Length == 2 && items[0].StartsWith("0: Lee Lane | three |") && items[0].EndsWith("| 2") && items[1].EndsWith("| 1");
                }), session.Phone.Screen());
            }
        }

        [Fact]
        public void MarkAllReadClearsTheUnreadBadge()
        {
            using (var session = PhoneSession.SignedIn("ned", "nedpass"))
            {
                session.Run("as oli login");
                session.Run("as oli say ned hello");
                session.WaitFor("[NotificationBadgeCount] TextBlock \"1\"");

                session.Run("select HomePivot 1");
                session.Run("appbar mark all as read");

                Assert.True(Eventually(() => !session.Phone.Screen().Contains("NotificationBadgeCount")), session.Phone.Screen());
                Assert.DoesNotContain(Section(session.Phone.Screen(), "MessagesListBox"), item => item.EndsWith("| 1"));
            }
        }

        /// <summary>The items that the screen lists under a named list.</summary>
        private static string[] Section(string screen, string listName)
        {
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
