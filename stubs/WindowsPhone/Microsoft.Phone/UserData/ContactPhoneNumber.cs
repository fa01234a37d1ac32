// Stand-in for Microsoft.Phone.UserData.ContactPhoneNumber: one phone number of an address book contact.
namespace Microsoft.Phone.UserData
{
    /// <summary>
    /// One phone number of an address book contact.
    /// </summary>
    public sealed class ContactPhoneNumber
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContactPhoneNumber"/> class.
        /// </summary>
        /// <param name="kind">The kind of number.</param>
        /// <param name="phoneNumber">The number as stored.</param>
        internal ContactPhoneNumber(PhoneNumberKind kind, string phoneNumber)
        {
            this.Kind = kind;
            this.PhoneNumber = phoneNumber;
        }

        /// <summary>
        /// Gets the kind of number.
        /// </summary>
        public PhoneNumberKind Kind { get; private set; }

        /// <summary>
        /// Gets the number as stored.
        /// </summary>
        public string PhoneNumber { get; private set; }
    }
}
