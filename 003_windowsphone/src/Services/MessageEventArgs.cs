/*
 * Immutable event payload identifying a message by object id, together with the object id of its
 * conversation and a timestamp; all three are set once by the constructor and exposed through
 * getters only.
 */
using System;

namespace Cyvotra.Services
{
    public sealed class MessageEventArgs : EventArgs
    {
        readonly uint messageOid;
        readonly uint conversationOid;
        readonly DateTime timestamp;

        public uint MessageOid
        {
            get { return messageOid; }
        }

        public uint ConversationOid
        {
            get { return conversationOid; }
        }

        public DateTime Timestamp
        {
            get { return timestamp; }
        }

        public MessageEventArgs(uint messageOid, uint conversationOid, DateTime timestamp)
        {
            this.messageOid = messageOid;
            this.conversationOid = conversationOid;
            this.timestamp = timestamp;
        }
    }
}
