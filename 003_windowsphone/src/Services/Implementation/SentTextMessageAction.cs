using System;
using Cyvotra.Common;
using Cyvotra.Model;

namespace Cyvotra.Services.Implementation
{
    // When sending a text message, the casual user might send multiple text messages without waiting for
    // the text messages to be delivered.
    // When text messages are delivered, we need to display them in proper cronological order.
    // To ensure temporal correct order, SkyLibService caches sent text messages and calls the text messages SentAction when SkyLib says the message was sent.
    internal sealed class SentTextMessageAction
    {
        private readonly TextMessage message;
        private readonly Action<TextMessage> sentAction;

        public TextMessage Message
        {
            get { return this.message; }
        }

        public Action<TextMessage> SentAction
        {
            get { return this.sentAction; }
        }

        public SentTextMessageAction(TextMessage message, Action<TextMessage> sentAction)
        {
            // Both arguments must be non-null, so SentAction can be called without a null check.
            VerifyArgument.IsNotNull(message, "message");
            VerifyArgument.IsNotNull(sentAction, "sentAction");

            // The fields are readonly, so a message stays paired with its own callback.
            this.message = message;
            this.sentAction = sentAction;
        }
    }
}
