/*
 * Event data carrying the identifier of a conversation to upgrade to a conference, fixed at
 * construction.
 */
using System;

namespace Cyvotra.Common
{
    public class UpgradeToConferenceEventArgs : EventArgs
    {
        public UpgradeToConferenceEventArgs(uint conversationOid)
        {
            this.ConversationOid = conversationOid;
        }
        public uint ConversationOid
        {
            get;
            private set;
        }
    }
}
