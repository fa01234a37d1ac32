/*
 * Vibrates the device when a chat message arrives from the other party during an active call.
 * StartObserve stores the conversation id that the handler later compares against. It registers
 * new-message and changed-message callbacks with the messages service and returns that
 * subscription. Only new messages can trigger vibration; changed messages are ignored.
 */
using System;
using Cyvotra.Model;
using Cyvotra.Services.Interfaces;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces.CallManagement;

namespace Cyvotra.Services.Implementation
{
    public class ChatMessageVibrationService : IChatMessageVibrationService
    {
        private readonly IMessagesService messagesService;
        private readonly ICallService callService;
        private readonly IEffectService effectService;

        /// <summary>
        /// Set by StartObserve. A later call switches the comparison to the new id, and callbacks
        /// from earlier registrations also compare against it.
        /// </summary>
        protected uint ConversationId { get; set; }

        public IDisposable StartObserve(uint conversationId)
        {
            ConversationId = conversationId;

            return messagesService.RegisterForNewConversationMessagesAsync(
                conversationId, OnNewMessage, OnChangedMessage);
        }

        public ChatMessageVibrationService(
            IMessagesService messagesService, ICallService callService, IEffectService effectService)
        {
            this.messagesService = messagesService;
            this.callService = callService;
            this.effectService = effectService;
        }

        private void OnChangedMessage(TextMessage message)
        {
            // do nothing on changed messages
        }


        private void OnNewMessage(TextMessage message)
        {
            // vibrate if message is not an inline message, is sent by the other party and the call used for inline messaging is active
            if (!message.IsInlineMessage)
            {
                // In a one-to-one dialog the other party is the first participant; otherwise it is
                // the group call's creator. This means messages from other group members do not
                // vibrate.
                string otherUserId = callService.IsDialog(ConversationId) ?
                    callService.FirstParticipantContactId(ConversationId) : callService.GetGroupCallCreator(ConversationId);

                if (message.ConversationOid == ConversationId &&
                    message.Author == otherUserId &&
                    callService.GetCallState(ConversationId) == CallState.InProgress)
                {
                    effectService.Vibrate();
                }
            }
        }

    }
}
