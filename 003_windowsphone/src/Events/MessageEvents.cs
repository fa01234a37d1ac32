/*
 * Event payloads naming a sent message by object id, or a group message with its conversation id.
 */
namespace Cyvotra.Events
{
    using System;
    using Cyvotra.Model;

    public class MessageSentEventArgs : EventArgs
    {
        public uint MessageOid { get; set; }
    }

    public class GroupMessageEventArgs : EventArgs
    {
        public uint ConversationOid { get; set; }
        public TextMessage Message { get; set; }
    }
}
