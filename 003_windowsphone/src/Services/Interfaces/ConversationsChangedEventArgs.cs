/*
 * Event data carrying the conversation facade that changed. The constructor rejects null, and the
 * readonly field keeps the conversation fixed for the event's lifetime.
 */
using System;
using Cyvotra.Common;

namespace Cyvotra.Services.Interfaces
{
    public sealed class ConversationsChangedEventArgs : EventArgs
    {
        private readonly IConversationFacade conversation;
        public IConversationFacade Conversation
        {
            get { return this.conversation; }
        }

        public ConversationsChangedEventArgs(IConversationFacade conversation)
        {
            VerifyArgument.IsNotNull(conversation, "conversation");
            this.conversation = conversation;
        }
    }
}
