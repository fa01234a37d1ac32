// Stand-in for Microsoft.Phone.UserData.PhoneNumberKind: the kind of a contact's phone number.
namespace Microsoft.Phone.UserData
{
    /// <summary>
    /// The kind of a contact's phone number.
    /// </summary>
    public enum PhoneNumberKind
    {
        /// <summary>A mobile number.</summary>
        Mobile = 0,

        /// <summary>A home number.</summary>
        Home = 1,

        /// <summary>A work number.</summary>
        Work = 2,
    }
}
