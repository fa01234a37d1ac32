using System;

namespace Cyvotra.Services
{
    /// <summary>
    /// Event Args used for ParticipantVoiceStatus changed event in Cyvotra Conversation.
    /// </summary>
    public sealed class ParticipantVoiceStatusEventArgs : EventArgs
    {
        /// <summary>
        /// callStatus is stored as VoiceStatus; both values are fixed at construction.
        /// </summary>
        public ParticipantVoiceStatusEventArgs(uint conversationOid, ParticipantVoiceStatus callStatus)
        {
            ConversationOid = conversationOid;
            VoiceStatus = callStatus;
        }

        /// <summary>
        /// Gets the conversation oid.
        /// </summary>
        public uint ConversationOid { get; private set; }

        /// <summary>
        /// Gets the participant voice status.
        /// </summary>
        public ParticipantVoiceStatus VoiceStatus { get; private set; }
    }
}
