// Part of the stand-in for the native engine SkyLib: an account of the in-memory network (from the accounts file).
namespace SkyLibInterop
{
    using System;
    using System.Collections.Generic;

    /// <summary>An account of the network: credentials, profile, presence, buddies, requests and blocks.</summary>
    internal sealed class NetAccount
    {
        /// <summary>Gets or sets the account name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the password.</summary>
        public string Password { get; set; }

        /// <summary>Gets the profile properties that others read (CONTACT_* keys: full name, mood, avatar, e-mails ...).</summary>
        public Dictionary<uint, object> Profile { get; } = new Dictionary<uint, object>();

        /// <summary>Gets the names this account has authorized (buddies when both sides have).</summary>
        public HashSet<string> Authorized { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the contact requests waiting for this account: sender name and text.</summary>
        public Dictionary<string, string> Requests { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the identities this account has blocked.</summary>
        public HashSet<string> Blocked { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the phone numbers this account keeps as contacts.</summary>
        public HashSet<string> PhoneContacts { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the profile attachments (attachment id → data).</summary>
        public Dictionary<string, byte[]> Attachments { get; } = new Dictionary<string, byte[]>();

        /// <summary>Gets or sets whether the engine keeps the password saved for a later Login without one (kept across starts).</summary>
        public bool PasswordSaved
        {
            get => Network.IsPasswordSaved(this.Name);
            set => Network.IsPasswordSaved(this.Name, value);
        }

        /// <summary>Gets or sets the availability chosen when signed in (Contact.AVAILABILITY).</summary>
        public uint Availability { get; set; } = Keys.AV_ONLINE;

        /// <summary>Gets or sets the engine signed in as this account, or null when offline.</summary>
        public NativeSkyLib Engine { get; set; }

        /// <summary>Gets or sets the credit for calls to phone numbers (the billing stand-in keeps it at 0).</summary>
        public uint Credit { get; set; }

        /// <summary>Gets whether the two accounts have authorized each other.</summary>
        public bool IsBuddyOf(string other) => this.Authorized.Contains(other) && Network.Find(other)?.Authorized.Contains(this.Name) == true;

        /// <summary>Gets the availability that another account sees.</summary>
        public uint SeenAvailability(string viewer)
        {
            if (this.Engine == null || this.Blocked.Contains(viewer) || this.Availability == Keys.AV_INVISIBLE)
            {
                return Keys.AV_OFFLINE;
            }

            return this.Availability;
        }
    }
}
