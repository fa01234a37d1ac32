// Stand-in for Microsoft.Phone.UserData.ContactsSearchEventArgs: the contacts an address book search found.
namespace Microsoft.Phone.UserData
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The contacts an address book search found.
    /// </summary>
    public sealed class ContactsSearchEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsSearchEventArgs"/> class.
        /// </summary>
        /// <param name="results">The contacts found.</param>
        internal ContactsSearchEventArgs(IEnumerable<Contact> results)
        {
            this.Results = results;
        }

        /// <summary>
        /// Gets the contacts found.
        /// </summary>
        public IEnumerable<Contact> Results { get; private set; }
    }
}
