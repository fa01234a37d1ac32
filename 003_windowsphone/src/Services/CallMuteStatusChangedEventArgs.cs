/*
 * Immutable event payload reporting that a call's mute state changed: the conversation object id
 * and whether it is now muted, both set once in the constructor.
 */
using System;

namespace Cyvotra.Services
{
    public sealed class CallMuteStatusChangedEventArgs : EventArgs
    {
        readonly uint conversationOid;
        readonly bool isMuted;

        public uint ConversationOid
        {
            get { return conversationOid; }
        }

        public bool IsMuted
        {
            get { return isMuted; }
        }

        public CallMuteStatusChangedEventArgs(uint conversationOid, bool isMuted)
        {
            this.conversationOid = conversationOid;
            this.isMuted = isMuted;
        }
    }
}
