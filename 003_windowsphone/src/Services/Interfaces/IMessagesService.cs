using System;
using System.Collections.Generic;
using Cyvotra.Model;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Conversations are keyed by uint oid and contacts by string id; the Register and Observe
    /// methods return disposable handles that end the registration.
    /// </summary>
    public interface IMessagesService
    {
        /// <summary>
        /// Gets the existing messages for the conversation from the given time stamp and moving backwards.
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="timestamp">Starting time stamp.</param>
        /// <param name="count">Count of messages to get.</param>
        /// <returns>Messages.</returns>
        List<TextMessage> GetExistingMessagesRangeForConversation(uint conversationOid, DateTime timestamp, int count);

        /// <summary>
        /// Gets the last existing messages in the conversation.
        /// </summary>
        /// <param name="conversationOid">Conversation id.</param>
        /// <param name="count">Count of messages to get.</param>
        /// <returns>Messages.</returns>
        List<TextMessage> GetExistingMessagesRangeForConversation(uint conversationOid, int count);

        /// <summary>
        /// Contact variant of the range getter; no timestamp overload exists for contacts.
        /// </summary>
        List<TextMessage> GetExistingMessagesRangeForContact(string contactID, int count);

        /// <summary>
        /// Registers for conversation change events.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="changedAction">Method to execute when a change event occures.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable RegisterConversationChangedAsync(
            uint conversationOid,
            Action<TextMessage> changedAction);

        /// <summary>
        /// Registers for new message arrival and message changed events for the given contact ID.
        /// </summary>
        /// <param name="contactID">Contact Id.</param>
        /// <param name="newAction">Method to execute when a new event occures.</param>
        /// <param name="changedAction">Method to execute when a change event occures.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable RegisterForNewContactMessagesAsync(string contactID, Action<TextMessage> newAction, Action<TextMessage> changedAction);

        /// <summary>
        /// Registers for new message arrival and message changed events for the given conversation Id.
        /// </summary>
        /// <param name="conversationOid">Conversation Id.</param>
        /// <param name="newAction">Method to execute when a new event occures.</param>
        /// <param name="changedAction">Method to execute when a change event occures.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable RegisterForNewConversationMessagesAsync(uint conversationOid, Action<TextMessage> newAction, Action<TextMessage> changedAction);

        /// <summary>
        /// Registers for conversation display name change events.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="newAction">Method to execute when a change event occures.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable GetConversationDisplayNameChangedAsync(uint conversationOid, Action<uint, string> newAction);

        /// <summary>
        /// Gets the consumption horizon.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <returns>The consumption horizon timestamp</returns>
        DateTime GetConversationConsumptionHorizon(uint conversationOid);

        /// <summary>
        /// Creates the group conversation.
        /// </summary>
        /// <param name="participantIds">The participant ids. At least 3 ids should be provided. (3 means second party besides yourself.)</param>
        /// <returns>The conversation id.</returns>
        uint CreateGroupConversation(string[] participantIds);

        /// <summary>
        /// Creates the group conversation from one to one conversation.
        /// </summary>
        /// <param name="oneToOneConversationWithContactId">Id of the contact the conversation is one to one with.</param>
        /// <param name="addedParticipantIds">Participants to add to the existing one to one conversation.</param>
        /// <returns>The ID of the group conversation.</returns>
        uint CreateGroupConversationFromOneToOne(string oneToOneConversationWithContactId, string[] addedParticipantIds);

        /// <summary>
        /// Adds more participants to the group conversation.
        /// </summary>
        /// <param name="groupConversationId">Conversataion Id.</param>
        /// <param name="participantIdsToAdd">Participants to add.</param>
        void AddParticipantsToGroupConversation(uint groupConversationId, IEnumerable<string> participantIdsToAdd);

        /// <summary>
        /// Sends text message to a one to one contact.
        /// </summary>
        /// <param name="message">Text to send.</param>
        /// <param name="receiverID">Contact ID to send to.</param>
        /// <param name="sentAction">Method to execute after the message has been sent.</param>
        void SendMessageOneToOneAsync(TextMessage message, string receiverID, Action<TextMessage> sentAction);

        /// <summary>
        /// Sends text message to a group of contacts.
        /// </summary>
        /// <param name="message">Text to send.</param>
        /// <param name="conversationOid">Conversataion Id to send to.</param>
        /// <param name="sentAction">Method to execute after the message has been sent.</param>
        void SendMessageToGroupAsync(TextMessage message, uint conversationOid, Action<TextMessage> sentAction);

        /// <summary>
        /// Try to set message to read.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        void TrySetAllMessagesToRead(uint conversationOid);

        /// <summary>
        /// Try to set message to read.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="messageOid">The message id.</param>
        void TrySetMessageToRead(uint conversationOid, uint messageOid);

        /// <summary>
        /// Gets the conversation display name.
        /// </summary>
        /// <param name="conversationOid">The conversation oid.</param>
        /// <returns>Display name of the conversation.</returns>
        string GetConversationDisplayName(uint conversationOid);

        /// <summary>
        /// Gets the conversation participants.
        /// </summary>
        /// <param name="conversationOid">The conversation oid.</param>
        /// <returns>The list of participants.</returns>
        List<string> GetConversationParticipants(uint conversationOid);

        /// <summary>
        /// Registers for total unread conversation count updates.
        /// </summary>
        /// <param name="updateAction">The action i.e. updates.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable RegisterForTotalUnreadConversationCountUpdates(Action updateAction);

        /// <summary>
        /// Registers for unread message count updates for particular conversation.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="updateAction">The update action.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable RegisterForUnreadMessageCountUpdates(uint conversationOid, Action<uint, int> updateAction);

        /// <summary>
        /// Registers for LastActivityTimestamp updates for the conversation.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="updateAction">The update action.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable RegisterForLastActivityTimestampUpdates(uint conversationOid, Action<uint, DateTime> updateAction);

        /// <summary>
        /// Observes the conversations.
        /// </summary>
        /// <param name="existingAction">The existing conversations action.</param>
        /// <param name="newAction">The new conversation action.</param>
        /// <param name="updatedAction">The updated conversation action.</param>
        /// <returns>The action to unregister from the event.</returns>
        IDisposable ObserveConversationsAsync(Action<IEnumerable<Conversation>> existingAction, Action<Conversation> newAction, Action<Conversation> updatedAction);

        /// <summary>
        /// Sets the topic to the conversation.
        /// </summary>
        /// <param name="conversationOid">Conversation Id.</param>
        /// <param name="topic">Topic.</param>
        void SetTopic(uint conversationOid, string topic);

        /// <summary>
        /// Gets the body of the preview message for a conversation.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <returns>The body of the message which preview message.</returns>
        TextMessage GetConversationPreviewMessageBody(uint conversationOid);

        /// <summary>
        /// Get the conversation OID for a contact.
        /// </summary>
        /// <param name="contactID">The contact ID.</param>
        /// <returns>The conversation OID or 0, if conversation does not exist.</returns>
        uint GetConversationOidForContact(string contactID);

        /// <summary>
        /// Returns int, while UnconsumedNormalMessageCount on the facade is uint.
        /// </summary>
        int GetMessageCountForConversation(uint conversationOid);

        void LeaveConversation(uint conversationOid);
        /// <summary>
        /// Play and stop report success as a bool and take both the conversation and the message
        /// oid.
        /// </summary>
        bool PlayVoicemailMessage(uint conversationOid, uint messageOid);
        bool StopVoicemailMessage(uint conversationOid, uint messageOid);
        /// <summary>
        /// Recalculates the total that RegisterForTotalUnreadConversationCountUpdates reports.
        /// </summary>
        void UpdateTotalUnreadConversationCount();
        int UnreadMessageCount { get; }
        /// <summary>
        /// The callback receives a uint; the returned handle clears the action.
        /// </summary>
        IDisposable SetIncomingCallNotificationAction(Action<uint> callNotificationAction);
        bool IsNativeContact(string contactId);
    }
}
