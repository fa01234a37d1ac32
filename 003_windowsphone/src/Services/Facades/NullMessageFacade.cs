/*
 * Implements IMessageFacade as a message whose data is whatever callers assign: every member
 * except Voicemail is an auto-property starting at its type default, so a new instance has null
 * text and author, Oid 0 and a null Conversation. Its two events start with no handlers.
 */
using Cyvotra.Services.Interfaces;
using System;

namespace Cyvotra.Services.Facades
{
    public class NullMessageFacade : IMessageFacade
    {
        public event EventHandler SendingStatusChanged;
        public event EventHandler Edited;

        public uint Oid { get; set; }
        public string TextAsXml { get; set; }
        public string AuthorID { get; set; }
        public string AuthorDisplayName { get; set; }
        public DateTime Timestamp { get; set; }
        public DateTime EditTimestamp { get; set; }
        public MessageType Type { get; set; }
        public MessageSendingStatus SendingStatus { get; set; }
        public bool Read { get; set; }
        public IConversationFacade Conversation { get; set; }
        public string[] Identities { get; set; }
        public Cyvotra.Services.LeaveReason LeaveReason { get; set; }
        public uint Parameter { get; set; }
        public uint Key { get; set; }
        /// <summary>
        /// Builds a new NullVoicemailFacade on every read, so two reads return distinct instances
        /// and comparing them by reference fails.
        /// </summary>
        public IVoicemailFacade Voicemail { get { return new NullVoicemailFacade(); } }
    }
}
