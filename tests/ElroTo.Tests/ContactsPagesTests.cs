/*
 * Tests the contact pages through commands on a session signed in as abe or bea: the directory
 * search, adding and editing a phone-number contact, and blocking and unblocking. Each step's
 * printed screen is checked for the page shown, the ContactId it opened, list rows such as 0: Dee
 * Dunn, and whether app bar entries are enabled.
 */
namespace ElroTo.Tests
{
    using Xunit;

    /// <summary>
    /// Jobs 14, 15 and the list part of 18: phone-number contacts, the directory search and the blocked contacts, through the pages as the host opens them.
    /// </summary>
    public class ContactsPagesTests
    {
        [Fact]
        public void SearchByPartOfANameFindsTheAccountAndOpensItsConversation()
        {
            using (var session = PhoneSession.SignedIn("abe", "abepass"))
            {
                session.Run("tap AddDirectory");
                // A lower-case fragment, quirk, must find the account Cyd Quirke; Enter in the box
                // starts the search.
                session.Run("type searchTextBox quirk");
                session.Run("key searchTextBox Enter");
                session.WaitFor("0: Cyd Quirke");

                // Selecting the result opens that account's conversation page, whose id is cyd.
                var screen = session.Run("select ResultsListBox 0");

                Assert.Contains("== ConversationPage ==", screen);
                Assert.Contains("ContactId=cyd;", screen);
            }
        }

        [Fact]
        public void APhoneNumberContactIsSavedOnlyWithDigitsAndThenOffersTheCall()
        {
            using (var session = PhoneSession.SignedIn("abe", "abepass"))
            {
                // A new number contact starts on the United Kingdom with code +44.
                Assert.Contains("\"United Kingdom +44\"", session.Run("tap AddNumber"));
                session.Run("type NameTextBox Pat Office");
                // The stray x makes the number invalid. The header is tapped after each number is
                // typed and before the app bar is read, and here save must stay disabled.
                session.Run("type NumberTextBox 20794600x");
                Assert.Contains("appbar: save (disabled)", session.Run("tap HeaderTextBlock"));

                session.Run("type NumberTextBox 2079460000");
                session.Run("tap HeaderTextBlock");
                var screen = session.Run("appbar save");

                // The saved id joins the country code to the digits: +44 and 2079460000 give
                // +442079460000, and the saved contact's page offers a call.
                Assert.Contains("ContactId=+442079460000;", screen);
                Assert.Contains("appbar: call", screen);
                // Back goes to the contacts list, which must show the new name.
                Assert.Contains(": Pat Office", session.Run("back"));
            }
        }

        [Fact]
        public void ANumberSavedAgainFromTheDialPadEditsItsContact()
        {
            using (var session = PhoneSession.SignedIn("abe", "abepass"))
            {
                session.Run("tap AddNumber");
                session.Run("type NameTextBox Pat Office");
                session.Run("type NumberTextBox 2079460000");
                session.Run("tap HeaderTextBlock");
                session.Run("appbar save");
                session.Run("back");

                session.Run("appbar dial pad");
                session.Run("type numberBox 2079460000");
                // Saving a number from the dial pad that is already a contact opens that contact's
                // edit page instead of a new one.
                Assert.Contains("\"EDIT NUMBER\"", session.Run("tap SaveButton"));
                session.Run("type NameTextBox Pat Home");
                session.Run("type NumberTextBox 2079460001");
                session.Run("tap HeaderTextBlock");
                session.Run("appbar save");

                // Changing the name and number edits the one contact, so the old name must be gone
                // from the list.
                var contacts = session.Run("back");
                Assert.Contains(": Pat Home", contacts);
                Assert.DoesNotContain("Pat Office", contacts);
            }
        }

        [Fact]
        public void UnblockingFromTheBlockedListReturnsTheContact()
        {
            using (var session = PhoneSession.SignedIn("bea", "beapass"))
            {
                session.Run("select ContactsListBox 0");
                session.Run("appbar block");
                // After OK confirms the block, Dee must be gone from the contacts.
                Assert.DoesNotContain("Dee Dunn", session.Run("answer OK"));
                Assert.Contains("0: Dee Dunn", session.Run("appbar view blocked contacts"));

                session.Run("select BlockedContactsListBox 0");
                // Selecting the blocked entry and confirming with OK unblocks her and opens her
                // conversation.
                Assert.Contains("ContactId=dee;", session.Run("answer OK"));

                Assert.Contains(": Dee Dunn", session.Run("back"));
                // Once no contact is blocked, the view blocked contacts entry must be disabled.
                Assert.Contains("view blocked contacts (disabled)", session.Run("back"));
            }
        }
    }
}
