/*
 * Simulates a messaging backend by generating random conversations and messages and delivering
 * them to registered callbacks on timers run by three BackgroundWorker instances. Each Register or
 * Observe method stores its callback in a set and starts the matching worker if it is idle; the
 * worker sleeps in a loop and calls ReportProgress, and the ProgressChanged handler fans freshly
 * generated data out to every stored callback. Disposing the returned handle removes the callback
 * from its set. Conversations and messages share state: each generated conversation oid is queued
 * as having no messages, and a message without an explicit conversation takes the next oid from
 * that queue. Most other members return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Model;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Stubs
{
    public class MessagesServiceStub : IMessagesService
    {
        #region Veriables

        #region BackgroundWorker
        /// <summary>
        /// Drives contact message delivery; started by RegisterForNewContactMessagesAsync.
        /// </summary>
        private BackgroundWorker getMessages;
        /// <summary>
        /// Drives new-conversation delivery every ten seconds; started by
        /// ObserveConversationsAsync.
        /// </summary>
        private BackgroundWorker getConverations;
        /// <summary>
        /// Drives unread-count notifications every five seconds; started by
        /// RegisterForTotalUnreadConversationCountUpdates.
        /// </summary>
        private BackgroundWorker getMessageNotifications;
        #endregion

        /// <summary>
        /// Last contact id passed to RegisterForNewContactMessagesAsync, null until then; it
        /// becomes the author of every generated message and the first participant of every
        /// generated conversation, so a later registration changes both.
        /// </summary>
        private string contactId;

        /// <summary>
        /// Shared source for the dialog and contact-request flags and for message timestamps.
        /// </summary>
        private Random random = new Random();

        /// <summary>
        /// Supplies the oid of each parameterless CreateConversation call; it grows on every
        /// CreateConversation, including calls given an explicit oid.
        /// </summary>
        private uint numberOfGeneratedConversations;

        /// <summary>
        /// Post-incremented in CreateMessage, so the first message gets MessageOid 0.
        /// </summary>
        private uint messageOid;

        /// <summary>
        /// Raised only by UpdateTotalUnreadConversationCount; the notification worker leaves it
        /// unchanged.
        /// </summary>
        private int unreadMessageCount;

        #region Action colections

        private readonly Cyvotra.Common.HashSet<Action<TextMessage>> newContactMessageActions = new Cyvotra.Common.HashSet<Action<TextMessage>>();

        private readonly Cyvotra.Common.HashSet<Action<TextMessage>> newGroupMessageActions = new Cyvotra.Common.HashSet<Action<TextMessage>>();

        private readonly Cyvotra.Common.HashSet<Action<Conversation>> newConversationActions = new Cyvotra.Common.HashSet<Action<Conversation>>();

        private readonly Cyvotra.Common.HashSet<Action> unreadConversationsUpdatedActions = new Cyvotra.Common.HashSet<Action>();

        private readonly Cyvotra.Common.HashSet<Action<Conversation>> updatedConversationActions = new Cyvotra.Common.HashSet<Action<Conversation>>();

        /// <summary>
        /// Oids of generated conversations waiting for a message, in creation order;
        /// CreateConversation enqueues and NextConversationOidWithoutMessages dequeues.
        /// </summary>
        private readonly Queue<uint> conversationsWithoutMessages = new Queue<uint>();

        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Only wires the workers; WorkerReportsProgress must be true or ReportProgress throws.
        /// None of them starts until the first registration.
        /// </summary>
        public MessagesServiceStub()
        {
            getMessages = new BackgroundWorker();
            getMessages.DoWork += GetMessages_DoWork;
            getMessages.ProgressChanged += GetMessages_ProgressChanged;
            getMessages.WorkerReportsProgress = true;

            getConverations = new BackgroundWorker();
            getConverations.DoWork += GetConverations_DoWork;
            getConverations.ProgressChanged += GetConverations_ProgressChanged;
            getConverations.WorkerReportsProgress = true;

            getMessageNotifications = new BackgroundWorker();
            getMessageNotifications.DoWork += GetMessageNotifications_DoWork;
            getMessageNotifications.ProgressChanged += GetMessageNotifications_ProgressChanged;
            getMessageNotifications.WorkerReportsProgress = true;
        }
        #endregion

        #region Methods
        public List<TextMessage> GetExistingMessagesRangeForConversation(uint conversationOid, DateTime timestamp, int count)
        {
            return new List<TextMessage>(); // Let's simulate oldest messages are always loaded
        }

        public List<TextMessage> GetExistingMessagesRangeForContact(string contactID, int count)
        {
            // Any contact maps to conversation 1 here, though the result is empty either way.
            const uint conversationOid = 1;
            return GetExistingMessagesRangeForConversation(conversationOid, DateTime.MinValue, count);
        }

        public List<TextMessage> GetExistingMessagesRangeForConversation(uint conversationOid, int count)
        {
            return GetExistingMessagesRangeForConversation(conversationOid, DateTime.MinValue, count);
        }

        public void LeaveConversation(uint conversationOid) { }

        public uint GetConversationOidForContact(string contactID)
        {
            return 0;
        }

        public int GetMessageCountForConversation(uint conversationOid)
        {
            return 0;
        }

        public IDisposable RegisterForNewContactMessagesAsync(string contactID, Action<TextMessage> newAction, Action<TextMessage> changedAction)
        {
            // Overwrites the shared contact id before the worker starts, so the first tick already
            // uses it as author.
            contactId = contactID;

            newContactMessageActions.Add(newAction);

            // A worker still running from an earlier registration is not restarted; the new action
            // joins the existing stream. Once its 50 ticks (about 75 s) end, the next registration
            // starts it again.
            if (getMessages.IsBusy == false)
            {
                getMessages.RunWorkerAsync();
            }

            // Disposing removes only this action; the worker keeps running until its loop ends.
            return Disposable.Create(() =>
                                         {
                                             newContactMessageActions.Remove(newAction);
                                         });
        }

        public IDisposable RegisterForNewConversationMessagesAsync(uint conversationOid, Action<TextMessage> newAction, Action<TextMessage> changedAction)
        {
            // The action is stored, but the returned Disposable.Empty does nothing, so it stays in
            // the set after disposal.
            newGroupMessageActions.Add(newAction);
            return Disposable.Empty;
        }

        public IDisposable ObserveConversationsAsync(Action<IEnumerable<Conversation>> existingAction, Action<Conversation> newAction, Action<Conversation> updatedAction)
        {
            // existingAction is checked first because it is invoked synchronously below.
            VerifyArgument.IsNotNull(existingAction);

            var conversations = new List<Conversation>();

            // Ten seed conversations, oids 0 to 9 on a fresh instance, each also queued as having
            // no messages; a second call continues from the counter, e.g. 10 to 19.
            for (int i = 0; i < 10; i++)
            {
                conversations.Add(CreateConversation());
            }

            // Delivered before newAction and updatedAction are registered, so the seed
            // conversations are not repeated through them.
            existingAction(conversations);

            // Starts the ten-second conversation ticker unless it is already running.
            if (getConverations.IsBusy == false)
            {
                getConverations.RunWorkerAsync();
            }

            newConversationActions.Add(newAction);
            updatedConversationActions.Add(updatedAction);

            // Disposing removes both callbacks added by this call.
            return Disposable.Create(() =>
                                         {
                                             newConversationActions.Remove(newAction);
                                             updatedConversationActions.Remove(updatedAction);
                                         });
        }

        public uint CreateGroupConversation(string[] participantIds)
        {
            return 0;
        }

        public void SendMessageOneToOneAsync(TextMessage message, string receiverID, Action<TextMessage> sentAction) { }

        public void SendMessageToGroupAsync(TextMessage message, uint conversationOid, Action<TextMessage> sentAction) { }

        public void TrySetMessageToRead(uint conversationOid, uint messageOid) { }

        public string GetConversationDisplayName(uint conversationOid)
        {
            return "TestConversation";
        }

        public IDisposable RegisterForTotalUnreadConversationCountUpdates(Action updateAction)
        {
            // Added before the worker starts, so the first tick, about 5 s later, already reaches
            // this action.
            unreadConversationsUpdatedActions.Add(updateAction);

            // Starts the five-second ticker (50 ticks, about 250 s) if it is idle.
            if (getMessageNotifications.IsBusy == false)
            {
                getMessageNotifications.RunWorkerAsync();
            }

            return Disposable.Create(() =>
                                         {
                                             unreadConversationsUpdatedActions.Remove(updateAction);
                                         });
        }

        public IDisposable GetConversationDisplayNameChangedAsync(uint conversationOid, Action<uint, string> newAction)
        {
            return Disposable.Empty;
        }

        public IDisposable RegisterForUnreadMessageCountUpdates(uint conversationOid, Action<uint, int> updateAction)
        {
            return Disposable.Empty;
        }

        public IDisposable RegisterForLastActivityTimestampUpdates(uint conversationOid, Action<uint, DateTime> updateAction)
        {
            return Disposable.Empty;
        }

        public IDisposable RegisterConversationChangedAsync(uint conversationOid, Action<TextMessage> changedAction)
        {
            return Disposable.Empty;
        }

        public TextMessage GetConversationPreviewMessageBody(uint conversationOid)
        {
            return new TextMessage()
            {
                Text = "Message preview body"
            };
        }

        public DateTime GetConversationConsumptionHorizon(uint conversationOid)
        {
            return DateTime.Now;
        }

        public List<string> GetConversationParticipants(uint conversationOid)
        {
            return new List<string>();
        }

        public void SetTopic(uint conversationOid, string topic)
        { }

        public uint CreateGroupConversationFromOneToOne(string oneToOneConversationWithContactId, string[] addedParticipantIds)
        {
            return 0;
        }

        public void AddParticipantsToGroupConversation(uint groupConversationId, IEnumerable<string> participantIdsToAdd)
        { }


        public bool PlayVoicemailMessage(uint conversationOid, uint messageOid)
        {
            return true;
        }

        public bool StopVoicemailMessage(uint conversationOid, uint messageOid)
        {
            return true;
        }

        public void UpdateTotalUnreadConversationCount()
        {
            // Each call adds one; nothing in this class lowers or resets the count.
            unreadMessageCount++;
        }

        public int UnreadMessageCount { get { return unreadMessageCount; } }

        public void TrySetAllMessagesToRead(uint conversationOid)
        { }

        public IDisposable SetIncomingCallNotificationAction(Action<uint> callNotificationAction)
        {
            return Disposable.Empty;
        }

        public bool IsNativeContact(string contactId)
        {
            return false;
        }

        #region Events

        /// <summary>
        /// Each action gets its own new conversation, so with two subscribers one tick creates two
        /// conversations with consecutive oids.
        /// </summary>
        private void GetConverations_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            foreach (var action in newConversationActions.ToReadOnlyCollection())
            {
                action(CreateConversation());
            }
        }

        /// <summary>
        /// Uses the counter as the oid before the overload increments it, so a fresh instance
        /// yields 0, 1, 2 and so on.
        /// </summary>
        private Conversation CreateConversation()
        {
            return CreateConversation(numberOfGeneratedConversations);
        }

        private Conversation CreateConversation(uint oid)
        {
            // Incremented even when the oid comes from a message: after ten seed conversations
            // (counter 10), an update rebuilt for conversation 0 raises it to 11, so the next new
            // conversation is 11.
            numberOfGeneratedConversations++;
            // Next excludes its upper bound, so half the conversations are dialogs and one in five
            // is a contact request.
            var isDialog = random.Next(0, 2) == 1;
            var isContactRequest = random.Next(0, 5) == 1;

            // Every built conversation, including one rebuilt for an existing oid, is queued, so
            // the same oid can be queued again and receive further messages.
            conversationsWithoutMessages.Enqueue(oid);

            // A contact request is always flagged as a dialog, but the participant list below
            // follows isDialog alone, so a contact request can still get three participants.
            var conversation = new Conversation
                                   {
                                       Oid = oid,
                                       IsDialog = isContactRequest ? true : isDialog,
                                       IsContactRequest = isContactRequest,
                                       DisplayName = string.Format("Conversation {0}", oid),
                                       LastActivityTimestamp = DateTime.Now
                                   };

            // Participants are the current contact id plus one or two fixed ids.
            conversation.Participants.AddRange(isDialog ? new List<string>
                                                              {
                                                                  contactId,
                                                                  "other.one"
                                                              } :
                                                              new List<string>
                                                                  {
                                                                      contactId,
                                                                      "other.one",
                                                                      "other.two"
                                                                  });
            return conversation;
        }

        /// <summary>
        /// 100 ticks ten seconds apart, about 1000 s in all, each reporting progress 0.
        /// </summary>
        private void GetConverations_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(10000);

                ((BackgroundWorker)sender).ReportProgress(0);
            }
        }

        /// <summary>
        /// One message per tick: the same instance goes to every contact action, then each
        /// updated-conversation action gets a newly built conversation carrying that message's
        /// conversation oid.
        /// </summary>
        private void GetMessages_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var message = CreateMessage();

            foreach (var action in newContactMessageActions.ToReadOnlyCollection())
            {
                action(message);
            }

            foreach (var action in updatedConversationActions.ToReadOnlyCollection())
            {
                action(CreateConversation(message.ConversationOid));
            }
        }

        /// <summary>
        /// Default text, and the next conversation that has no message yet.
        /// </summary>
        private TextMessage CreateMessage()
        {
            return CreateMessage(null, 0);
        }

        /// <summary>
        /// When nothing is waiting, creates a conversation only to queue its oid, discards the
        /// object and dequeues that oid; on a fresh instance this yields 0.
        /// </summary>
        private uint NextConversationOidWithoutMessages()
        {
            if (conversationsWithoutMessages.Count == 0)
            {
                CreateConversation();
            }

            return conversationsWithoutMessages.Dequeue();
        }

        private TextMessage CreateMessage(uint oid)
        {
            return CreateMessage(null, oid);
        }

        private TextMessage CreateMessage(string text)
        {
            return CreateMessage(text, 0);
        }

        /// <summary>
        /// An oid of 0 selects the next message-less conversation, so conversation 0 can never be
        /// targeted explicitly through this parameter.
        /// </summary>
        private TextMessage CreateMessage(string text, uint oid)
        {
            // diff is 0 to 19; the timestamp goes diff years back, then diff months and diff days
            // forward, e.g. diff 2 gives two years back plus two months and two days, and diff 0
            // gives now.
            var diff = random.Next(0, 20);

            // MessageOid takes messageOid before the increment while the default text appends it
            // after, so the first message has MessageOid 0 and text ending in 1.
            var message = new TextMessage
            {
                MessageOid = messageOid++,
                Text = text ?? "*** New message number <ss type=\"tmi\">(tmi)</ss> <a href=\"http://www.bing.com\">bing</a> " + messageOid,
                Timestamp = DateTime.Now.AddYears(-diff).AddMonths(diff).AddDays(diff),
                Author = contactId,
                AuthorDisplayName = contactId + "DisplayName",
                ConversationOid = oid == 0 ? NextConversationOidWithoutMessages() : oid
            };

            // Called after the initializer, so it works on the final Text.
            message.ParseMessage();

            return message;
        }

        /// <summary>
        /// 50 ticks five seconds apart, about 250 s, each reporting the tick index.
        /// </summary>
        private void GetMessageNotifications_DoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            for (int i = 0; i < 50; i++)
            {
                Thread.Sleep(5000);

                ((BackgroundWorker)sender).ReportProgress(i);
            }
        }

        /// <summary>
        /// Calls every unread-count action with no argument; the count itself is not changed here.
        /// </summary>
        private void GetMessageNotifications_ProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            foreach (var action in unreadConversationsUpdatedActions.ToReadOnlyCollection())
            {
                action();
            }
        }

        private void GetMessages_DoWork(object sender, DoWorkEventArgs e)
        {
            // This contact id turns on a history burst: a second worker delivers 50 rounds of
            // "Chat History" messages 100 ms apart, about 5 s.
            if (contactId == "longHistoryContact")
            {
                var getHistory = new BackgroundWorker();
                getHistory.DoWork += (object s, DoWorkEventArgs ev) =>
                {
                    for (int i = 0; i < 50; i++)
                    {
                        Thread.Sleep(100);

                        // These actions run directly on the history worker's thread, not through
                        // ProgressChanged; each action gets its own message, and each message
                        // takes a queued conversation oid, creating conversations once the queue
                        // runs dry.
                        foreach (var action in newContactMessageActions.ToReadOnlyCollection())
                        {
                            action(CreateMessage("Chat History"));
                        }
                    }
                };
                
                // Not awaited, so the burst overlaps the regular ticks below.
                getHistory.RunWorkerAsync();
            }

            // 50 ticks 1.5 s apart, about 75 s, each producing one message in the progress
            // handler.
            for (int i = 0; i < 50; i++)
            {
                Thread.Sleep(1500);

                ((BackgroundWorker)sender).ReportProgress(0);
            }
        }
        #endregion
        #endregion
    }
}
