/*
 * Carries a message text for code that needs an IMessageFacade, with every other property left at
 * its default value.
 */
using System;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Stubs
{
    public class MessageFacadeStub : IMessageFacade
    {
        /// <summary>
        /// Both events start with an empty delegate, so raising them never meets a null handler.
        /// </summary>
        public event EventHandler SendingStatusChanged = delegate { };
        public event EventHandler Edited = delegate { };

        public MessageFacadeStub(string textAsXml)
        {
            // TextAsXml is the only property assigned; no member of this class calls the other
            // private setters, so Oid is 0, strings and references are null and timestamps are
            // DateTime.MinValue.
            TextAsXml = textAsXml;
        }

        public uint Oid { get; private set; }
        public string TextAsXml { get; private set; }
        public string AuthorID { get; private set; }
        public string AuthorDisplayName { get; private set; }
        public DateTime Timestamp { get; private set; }
        public DateTime EditTimestamp { get; private set; }
        public MessageType Type { get; private set; }
        public MessageSendingStatus SendingStatus { get; private set; }
        public bool Read { get; private set; }
        public IConversationFacade Conversation { get; private set; }
        public string[] Identities { get; private set; }
        public LeaveReason LeaveReason { get; private set; }
        public uint Parameter { get; private set; }
        public uint Key { get; private set; }
        public IVoicemailFacade Voicemail { get; private set; }
    }
}
