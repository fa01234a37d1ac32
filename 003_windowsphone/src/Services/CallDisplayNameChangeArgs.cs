/*
 * Immutable event payload pairing a conversation's numeric object id with its new display name.
 * Both are fixed by the constructor, stored unchecked and read-only afterwards.
 */
using System;

namespace Cyvotra.Services
{
    public sealed class ConversationDisplayNameChangeArgs : EventArgs
    {
        readonly uint conversationOid;
        readonly string displayName;

        public uint ConversationOid
        {
            get { return conversationOid; }
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        public ConversationDisplayNameChangeArgs(uint conversationOid, string displayName)
        {
            this.conversationOid = conversationOid;
            this.displayName = displayName;
        }
    }
}
