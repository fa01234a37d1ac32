using System;

namespace Cyvotra.Common
{
    /// <summary>
    /// Extends the <see cref="EventArgs"/> class.
    /// </summary>
    public class CallPivotToggledEventArgs : EventArgs
    {
        /// <summary>
        /// IsAvailable is fixed at construction; handlers cannot change it.
        /// </summary>
        public CallPivotToggledEventArgs(bool isAvailable)
        {
            this.IsAvailable = isAvailable;
        }

        /// <summary>
        /// Retrieves the available state of the Call pivot.
        /// </summary>
        public bool IsAvailable
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Extends the <see cref="EventArgs"/> class.
    /// </summary>
    public class CallEventArgs : EventArgs
    {
        /// <summary>
        /// The conversation id is unsigned and fixed at construction; handlers only read it.
        /// </summary>
        public CallEventArgs(uint conversationOid)
        {
            this.ConversationOid = conversationOid;
        }

        /// <summary>
        /// Retrieves the object id of the conversation.
        /// </summary>
        public uint ConversationOid
        {
            get;
            private set;
        }
    }
}
