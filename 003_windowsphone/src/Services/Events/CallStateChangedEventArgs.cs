/*
 * Event data that carries only the oid of the conversation whose call state changed. It is set
 * once in the constructor.
 */
using System;
using Cyvotra.Common;

namespace Cyvotra.Services.Events
{
    public class CallStateChangedEventArgs : EventArgs
    {
        public CallStateChangedEventArgs(uint conversationOid)
        {
            ConversationOid = conversationOid;
        }

        public uint ConversationOid { get; private set; }
    }
}
