// Stand-in for Microsoft.Phone.UserData.Contact: one contact of the phone's address book (a line of the address book file).
namespace Microsoft.Phone.UserData
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// One contact of the phone's address book.
    /// </summary>
    public sealed class Contact
    {
        private readonly string pictureFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="Contact"/> class.
        /// </summary>
        /// <param name="displayName">The name shown for the contact.</param>
        /// <param name="phoneNumbers">The contact's phone numbers.</param>
        /// <param name="pictureFile">The contact's picture file, or null.</param>
        internal Contact(string displayName, IEnumerable<ContactPhoneNumber> phoneNumbers, string pictureFile)
        {
            this.DisplayName = displayName;
            this.PhoneNumbers = phoneNumbers;
            this.pictureFile = pictureFile;
        }

        /// <summary>
        /// Gets the name shown for the contact.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the contact's phone numbers.
        /// </summary>
        public IEnumerable<ContactPhoneNumber> PhoneNumbers { get; private set; }

        /// <summary>
        /// Opens the contact's picture.
        /// </summary>
        /// <returns>The picture's bytes, or null if the contact has none.</returns>
        public Stream GetPicture()
        {
            // A missing picture file gives null, the same as a contact with no picture does on the
            // phone.
            if (this.pictureFile == null || !File.Exists(this.pictureFile))
            {
                return null;
            }

            return File.OpenRead(this.pictureFile);
        }
    }
}
