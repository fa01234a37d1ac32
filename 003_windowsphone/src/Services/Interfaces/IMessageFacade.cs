using System;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Numbering starts at 1, so default(MessageSendingStatus), which is 0, is none of the named
    /// values.
    /// </summary>
    public enum MessageSendingStatus
    {
        Sending = 1,
        Sent,
        Failed
    }

    /// <summary>
    /// Encapsulates message features.
    /// </summary>
    public interface IMessageFacade
    {
        /// <summary>
        /// Raised when SendingStatus changes or the message is edited; both carry no data.
        /// </summary>
        event EventHandler SendingStatusChanged;
        event EventHandler Edited;

        /// <summary>
        /// The unique identifier of the message
        /// </summary>
        uint Oid { get; }

        /// <summary>
        /// The message content as a plain-text string. Content may be encoded as Extensible Markup Language (XML) for older clients.
        /// </summary>
        string TextAsXml { get; }

        /// <summary>
        /// The IM-name of the author of this message data object.
        /// </summary>
        string AuthorID { get; }

        /// <summary>
        /// Display name of the author, next to the raw AuthorID.
        /// </summary>
        string AuthorDisplayName { get; }

        /// <summary>
        /// The date and time from when the message was received.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// The date and time from when the message was edited.
        /// </summary>
        DateTime EditTimestamp { get; }

        /// <summary>
        /// The type of chat message.
        /// </summary>
        MessageType Type { get; }

        MessageSendingStatus SendingStatus { get; }

        /// <summary>
        /// Whether the message was already read by the user or not
        ///</summary>
        bool Read { get; }

        /// <summary>
        /// The conversation that this message belongs to
        /// </summary>
        IConversationFacade Conversation { get; }

        /// <summary>
        /// IM-names of all users in this conversation.
        /// </summary>
        string[] Identities { get; }

        /// <summary>
        /// Makes sense for messages about someone leaving; read together with Type.
        /// </summary>
        LeaveReason LeaveReason { get; }

        /// <summary>
        /// Parameter and Key are raw uint values whose meaning depends on the message Type.
        /// </summary>
        uint Parameter { get; }

        uint Key { get; }

        /// <summary>
        /// Voicemail facade attached to this message.
        /// </summary>
        IVoicemailFacade Voicemail { get; }
    }
}
