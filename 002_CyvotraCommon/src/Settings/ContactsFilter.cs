namespace Cyvotra.Settings
{
    /// <summary>
    /// The filter of the home page's contacts list.
    /// </summary>
    public enum ContactsFilter
    {
        /// <summary>All contacts.</summary>
        All,

        /// <summary>The contacts that are online.</summary>
        Online,

        /// <summary>The contacts of the phone's address book.</summary>
        PhoneBook
    }
}
