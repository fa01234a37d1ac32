/*
 * Immutable event payload reporting a call's new live status for a conversation object id; the
 * value arrives as the constructor's liveStatus and is read back through Status.
 */
using System;

namespace Cyvotra.Services
{
    public sealed class CallStatusChangedEventArgs : EventArgs
    {
        readonly uint conversationOid;
        readonly LocalLiveStatus liveStatus;

        public uint ConversationOid
        {
            get { return conversationOid; }
        }

        public LocalLiveStatus Status
        {
            get { return liveStatus; }
        }

        public CallStatusChangedEventArgs(uint conversationOid, LocalLiveStatus liveStatus)
        {
            this.conversationOid = conversationOid;
            this.liveStatus = liveStatus;
        }
    }
}
