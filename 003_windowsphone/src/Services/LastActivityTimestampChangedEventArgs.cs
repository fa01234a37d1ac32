/*
 * Immutable event payload carrying a conversation object id and the timestamp of its latest
 * activity, both fixed in the constructor; the DateTime is stored as given, with its Kind
 * unchanged.
 */
using System;

namespace Cyvotra.Services
{
    public sealed class LastActivityTimestampChangedEventArgs : EventArgs
    {
        readonly uint conversationOid;
        readonly DateTime lastActivityTimestamp;

        public uint ConversationOid
        {
            get { return conversationOid; }
        }

        public DateTime LastActivityTimestamp
        {
            get { return lastActivityTimestamp; }
        }

        public LastActivityTimestampChangedEventArgs(uint conversationOid, DateTime lastActivityTimestamp)
        {
            this.conversationOid = conversationOid;
            this.lastActivityTimestamp = lastActivityTimestamp;
        }
    }
}
