namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Represents availability of a contact.
    /// </summary>
    public enum Availability
    {
        /// <summary>Unknown availability.</summary>
        Unknown,
        /// <summary>Offline.</summary>
        Offline,
        /// <summary>Online (available for chats, calls).</summary>
        Online,
        /// <summary>Away.</summary>
        Away,
        /// <summary>Do not disturb (DND).</summary>
        DoNotDisturb,
        /// <summary>Empty.</summary>
        Empty,
        /// <summary>Contact requested authorization.</summary>
        PendingAuthorization,
    };
}
