// Part of the stand-in for the native engine SkyLib: a conversation of the in-memory network, shared by its participants' engines.
namespace SkyLibInterop
{
    using System;
    using System.Collections.Generic;

    /// <summary>A conversation on the network: its members, messages, topic and live session.</summary>
    internal sealed class NetConversation
    {
        /// <summary>Gets or sets the conversation name (a dialog's is empty; a conference's starts with '#').</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets whether this is a conference (else a dialog of two).</summary>
        public bool IsConference { get; set; }

        /// <summary>Gets or sets the creator's identity.</summary>
        public string Creator { get; set; }

        /// <summary>Gets or sets the creation time (unix seconds).</summary>
        public uint Created { get; set; }

        /// <summary>Gets or sets the topic.</summary>
        public string Topic { get; set; }

        /// <summary>Gets the consumers' identities, in order of joining.</summary>
        public List<string> Consumers { get; } = new List<string>();

        /// <summary>Gets those who have left.</summary>
        public HashSet<string> Retired { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the messages in order.</summary>
        public List<NetMessage> Messages { get; } = new List<NetMessage>();

        /// <summary>Gets the messages that reach an identity, in order (not those of an author it had blocked).</summary>
        public List<NetMessage> MessagesFor(string identity) => this.Messages.FindAll(m => !m.HiddenFrom.Contains(identity ?? string.Empty));

        /// <summary>Gets the identities in the live session (joined).</summary>
        public HashSet<string> Live { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the identities whose call has just ended (RECENTLY_LIVE for a moment).</summary>
        public HashSet<string> RecentlyLive { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the identities being rung.</summary>
        public HashSet<string> Ringing { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the identities that hold the call.</summary>
        public HashSet<string> OnHold { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the identities whose microphone is muted.</summary>
        public HashSet<string> Muted { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets each participant's last leave reason (SkyLib.LEAVE_REASON).</summary>
        public Dictionary<string, uint> LeaveReasons { get; } = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the participants' running video (identity → on).</summary>
        public HashSet<string> Video { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets or sets who started the live session.</summary>
        public string Host { get; set; }

        /// <summary>Gets or sets when the live session started.</summary>
        public uint LiveStart { get; set; }

        /// <summary>Gets whether the identity is a consumer.</summary>
        public bool Has(string identity) => this.Consumers.Exists(c => string.Equals(c, identity, StringComparison.OrdinalIgnoreCase));
    }
}
