namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// The type of the sinple contact list.
    /// </summary>
    public enum ContactListType
    {
        /// <summary>
        /// All contacts.
        /// </summary>
        All,

        /// <summary>
        /// Favorites (start with plus).
        /// </summary>
        Favorites,

        /// <summary>
        /// Online only.
        /// </summary>
        Online,

        /// <summary>
        /// Address book contacts (addressed by phone number).
        /// </summary>
        AddressBook,

        /// <summary>
        /// Contacts that waiting for my authorization.
        /// </summary>
        WaitingForAuthorization,

        /// <summary>
        /// The blocked contacts.
        /// </summary>
        Blocked,
    }
}
