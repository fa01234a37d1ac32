/*
 * Loads a conversation's message history into a list the caller owns, in two steps. The oid list
 * is reversed, the first batch is loaded synchronously on the caller's thread, and any remaining
 * oids go to a thread-pool job that reuses the same work item. Each batch fetches messages by oid,
 * skips oids already seen and drops UserBlocked messages. It then merges its messages into the
 * shared list under that list's lock. Conversations that implement the disposal interfaces are
 * checked for disposal, locked while reading, and marked as waiting during the background load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Helpers
{
    public sealed class ExistingMessagesLoader
    {
        public void LoadMessageHistory(int maxLoadCount, IConversationFacade conversation, List<IMessageFacade> existingMessages)
        {
            var messageOids = conversation.GetMessageOidsSince(conversation.CreationTimestamp);
            // List.Reverse works in place, so both batches below split the reversed order: the
            // first loadCount oids load now and the rest load later.
            messageOids.Reverse();

            // Zero means no limit. With 30 oids, loadCount becomes 30 and everything loads
            // synchronously. With a limit of 20 and 50 oids, 20 load now and 30 go to the
            // background.
            var loadCount = maxLoadCount == 0 ? maxLoadCount = messageOids.Count : maxLoadCount;

            var workItem = LoadFirstBatchSync(loadCount, conversation, existingMessages, messageOids);
            LoadSecondBatchAsync(loadCount, workItem, messageOids);
        }

        private ExistingMessagesLoaderWorkItem LoadFirstBatchSync(int loadCount, IConversationFacade conversation, List<IMessageFacade> existingMessages, List<uint> messageOids)
        {
            // Clamps to the list size, so a limit of 20 with 5 oids takes 5.
            var take = Math.Min(messageOids.Count, loadCount);
            var workItem = new ExistingMessagesLoaderWorkItem(conversation, messageOids.Take(take), existingMessages);

            LoadMessageHistoryImpl(workItem);

            return workItem;
        }

        private void LoadSecondBatchAsync(int skipCount, ExistingMessagesLoaderWorkItem workItem, List<uint> messageOids)
        {
            // The background batch is queued only when oids remain past the first batch; when the
            // counts are equal, nothing is left to load.
            if (messageOids.Count > skipCount)
            {
                // The same work item is reused, so its seen-oid lookup carries over from the first
                // batch. Skip is evaluated lazily over the oid list when the background loop runs.
                workItem.NewMessageOids = messageOids.Skip(skipCount);
                LoadMessageHistoryAsync(workItem);
            }
        }

        private void LoadMessageHistoryImpl(ExistingMessagesLoaderWorkItem workItem)
        {
            var newMessages = new List<IMessageFacade>();

            // A conversation that implements ISynchronizedDisposable is read through the overload
            // that checks disposal and locks each fetch; other conversations are read without
            // either.
            var disposableConversation = workItem.Conversation as ISynchronizedDisposable;
            if (disposableConversation != null)
            {
                AddFilteredMessages(workItem, newMessages, disposableConversation);
            }
            else
            {
                AddFilteredMessages(workItem, newMessages);
            }

            MergeNewAndExistingMessages(workItem, newMessages);
        }

        private void AddFilteredMessages(ExistingMessagesLoaderWorkItem workItem, List<IMessageFacade> newMessages)
        {
            foreach (var oid in workItem.NewMessageOids)
            {
                AddFilteredMessage(workItem, newMessages, oid);
            }
        }

        private void AddFilteredMessages(ExistingMessagesLoaderWorkItem workItem, List<IMessageFacade> newMessages, ISynchronizedDisposable disposableConversation)
        {
            foreach (var oid in workItem.NewMessageOids)
            {
                // Stops at the first oid reached after disposal. Messages gathered before that
                // point are still merged.
                if (disposableConversation.IsDisposed)
                {
                    break;
                }

                AddFilteredMessage(workItem, newMessages, oid, disposableConversation);
            }
        }

        private static void AddFilteredMessage(ExistingMessagesLoaderWorkItem workItem, List<IMessageFacade> messages, uint oid)
        {
            // A message is fetched only when Add reports the oid as new, so each oid is read at
            // most once per work item. UserBlocked messages are fetched but not kept.
            if (workItem.AddedMessagesLookup.Add(oid))
            {
                var message = workItem.Conversation.GetMessageByOid(oid);
                if (message.Type != MessageType.UserBlocked)
                {
                    messages.Add(message);
                }
            }
        }

        private static void AddFilteredMessage(ExistingMessagesLoaderWorkItem workItem, List<IMessageFacade> messages, uint oid, ISynchronizedDisposable disposableConversation)
        {
            if (workItem.AddedMessagesLookup.Add(oid))
            {
                IMessageFacade newMessage;

                // The fetch and the type check run under the conversation's SyncRoot, so they do
                // not interleave with other code that holds that lock.
                lock (disposableConversation.SyncRoot)
                {
                    newMessage = workItem.Conversation.GetMessageByOid(oid);

                    if (newMessage.Type != MessageType.UserBlocked)
                    {
                        messages.Add(newMessage);
                    }
                }
            }
        }

        private void LoadMessageHistoryAsync(ExistingMessagesLoaderWorkItem workItem)
        {
            var waitableDisposable = workItem.Conversation as IWaitableDisposable;
            // When the conversation supports IWaitableDisposable, it is marked as waiting before
            // the job is queued and unmarked after the background load finishes.
            workItem.WaitableDisposableEnabler = waitableDisposable == null ? null : waitableDisposable.MarkWaiting();

            ThreadPool.QueueUserWorkItem(_ =>
            {
                LoadMessageHistoryImpl(workItem);

                if (workItem.WaitableDisposableEnabler != null)
                {
                    workItem.WaitableDisposableEnabler.UnmarkWaiting();
                    // Clearing the enabler after unmarking means UnmarkWaiting runs once for this
                    // work item.
                    workItem.WaitableDisposableEnabler = null;
                }
            });
        }

        private static void MergeNewAndExistingMessages(ExistingMessagesLoaderWorkItem workItem, List<IMessageFacade> newMessages)
        {
            // Locking the list's SyncRoot keeps the synchronous merge, the background merge and
            // other holders of that lock from rebuilding the list at the same time.
            lock (workItem.ExistingMessages.SyncRoot())
            {
                // MergeSorted receives a comparer that ranks later timestamps before earlier ones.
                var messages = workItem.ExistingMessages
                    .MergeSorted(newMessages, (m1, m2) => m2.Timestamp.CompareTo(m1.Timestamp))
                    .ToList();

                // The list is cleared and refilled in place instead of being replaced, so callers
                // holding the same reference see the merged result.
                workItem.ExistingMessages.Clear();
                workItem.ExistingMessages.AddRange(messages);
            }
        }
    }

    /// <summary>
    /// State shared by both batches of one load: the conversation, the target list, the oids still
    /// to load, the seen-oid lookup and the waiting enabler for the background run.
    /// </summary>
    internal sealed class ExistingMessagesLoaderWorkItem
    {
        public IConversationFacade Conversation { get; private set; }

        public List<IMessageFacade> ExistingMessages { get; private set; }

        public Cyvotra.Common.HashSet<uint> AddedMessagesLookup { get; private set; }

        public IEnumerable<uint> NewMessageOids { get; set; }

        public IWaitableDisposableEnabler WaitableDisposableEnabler { get; set; }

        public ExistingMessagesLoaderWorkItem(IConversationFacade conversation, IEnumerable<uint> newMessageOids, List<IMessageFacade> existingMessages)
        {
            Conversation = conversation;
            NewMessageOids = newMessageOids;
            ExistingMessages = existingMessages;
            AddedMessagesLookup = new Cyvotra.Common.HashSet<uint>();
        }
    }
}
