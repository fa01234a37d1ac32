/*
 * Carries the oids of the two conversations involved in a conference upgrade: the original one and
 * the new one. Both are set once in the constructor.
 */
using System;

namespace Cyvotra.Services
{
    public sealed class ConferenceUpgradeEventArgs : EventArgs
    {
        public ConferenceUpgradeEventArgs(uint conversationOid, uint newConversationOid)
        {
            ConversationOid = conversationOid;
            NewConversationOid = newConversationOid;
        }

        public uint ConversationOid { get; private set; }

        public uint NewConversationOid { get; private set; }
    }
}
