namespace Cyvotra.Settings
{
    /// <summary>
    /// The view of the home page that the user left it in.
    /// </summary>
    public enum HomeView
    {
        /// <summary>The contacts pivot.</summary>
        Contacts,

        /// <summary>The messages pivot.</summary>
        Messages,

        /// <summary>The messages list in full view.</summary>
        FullView,

        /// <summary>The messages list in half view.</summary>
        Half
    }
}
