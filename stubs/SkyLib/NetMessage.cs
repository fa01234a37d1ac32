// Part of the stand-in for the native engine SkyLib: a message of the in-memory network.
namespace SkyLibInterop
{
    /// <summary>A message posted to a network conversation.</summary>
    internal sealed class NetMessage
    {
        /// <summary>Gets or sets the conversation.</summary>
        public NetConversation Conversation { get; set; }

        /// <summary>Gets or sets the author's identity.</summary>
        public string Author { get; set; }

        /// <summary>Gets or sets the type (Message.TYPE).</summary>
        public uint Type { get; set; }

        /// <summary>Gets or sets the body (XML).</summary>
        public string Body { get; set; }

        /// <summary>Gets or sets the identities it names (space-separated).</summary>
        public string Identities { get; set; }

        /// <summary>Gets or sets the parameter key.</summary>
        public uint ParamKey { get; set; }

        /// <summary>Gets or sets the time (unix seconds).</summary>
        public uint Timestamp { get; set; }

        /// <summary>Gets or sets whether it has reached the network.</summary>
        public bool Sent { get; set; }

        /// <summary>Gets the consumers that had blocked the author when it was posted: it does not reach them.</summary>
        public System.Collections.Generic.HashSet<string> HiddenFrom { get; } = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>Gets the message GUID.</summary>
        public byte[] Guid { get; } = System.Guid.NewGuid().ToByteArray();
    }
}
