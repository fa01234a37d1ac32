// Stand-in for Microsoft.Phone.UserData.Contacts: searches the phone's address book, which is a small text file
// (addressbook.txt beside the stand-in, or the file that the environment variable PHONE_ADDRESSBOOK names).
namespace Microsoft.Phone.UserData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;

    /// <summary>
    /// Searches the phone's address book.
    /// </summary>
    /// <remarks>
    /// The address book file holds one contact a line: the display name, then fields separated by '|':
    /// <c>mobile:NUMBER</c>, <c>home:NUMBER</c>, <c>work:NUMBER</c> and <c>picture:FILE</c> (a JPEG, relative to the file).
    /// Blank lines and lines starting with '#' are skipped. A missing file is an empty address book.
    /// </remarks>
    public sealed class Contacts
    {
        /// <summary>
        /// The environment variable that names the address book file.
        /// </summary>
        private const string AddressBookVariable = "PHONE_ADDRESSBOOK";

        /// <summary>
        /// Raised on the UI thread with the contacts found.
        /// </summary>
        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        /// <summary>
        /// Searches the address book; SearchCompleted follows on the UI thread.
        /// </summary>
        /// <param name="filter">The text to look for (not used by <see cref="FilterKind.None"/>).</param>
        /// <param name="filterKind">How to filter: None gives every contact.</param>
        /// <param name="state">The caller's state.</param>
        public void SearchAsync(string filter, FilterKind filterKind, object state)
        {
            var results = ReadAddressBook();
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                var handler = this.SearchCompleted;
                if (handler != null)
                {
                    handler(this, new ContactsSearchEventArgs(results));
                }
            });
        }

        /// <summary>
        /// Reads every contact of the address book file.
        /// </summary>
        /// <returns>The contacts, in the file's order.</returns>
        private static List<Contact> ReadAddressBook()
        {
            var contacts = new List<Contact>();
            string path = System.Environment.GetEnvironmentVariable(AddressBookVariable);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "addressbook.txt");
            }

            if (!File.Exists(path))
            {
                return contacts;
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                string[] fields = line.Split('|');
                var numbers = new List<ContactPhoneNumber>();
                string picture = null;
                for (int i = 1; i < fields.Length; i++)
                {
                    int colon = fields[i].IndexOf(':');
                    if (colon < 0)
                    {
                        continue;
                    }

                    string label = fields[i].Substring(0, colon).Trim().ToLowerInvariant();
                    string value = fields[i].Substring(colon + 1).Trim();
                    switch (label)
                    {
                        case "mobile":
                            numbers.Add(new ContactPhoneNumber(PhoneNumberKind.Mobile, value));
                            break;
                        case "home":
                            numbers.Add(new ContactPhoneNumber(PhoneNumberKind.Home, value));
                            break;
                        case "work":
                            numbers.Add(new ContactPhoneNumber(PhoneNumberKind.Work, value));
                            break;
                        case "picture":
                            picture = Path.Combine(folder, value);
                            break;
                    }
                }

                contacts.Add(new Contact(fields[0].Trim(), numbers, picture));
            }

            return contacts;
        }
    }
}
