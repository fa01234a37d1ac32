// Stand-in for Microsoft.Phone.UserData.FilterKind: how an address book search filters.
namespace Microsoft.Phone.UserData
{
    /// <summary>
    /// How an address book search filters.
    /// </summary>
    public enum FilterKind
    {
        /// <summary>No filter: every contact.</summary>
        None = 0,
    }
}
