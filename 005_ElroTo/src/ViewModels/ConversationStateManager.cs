/*
 * Keeps state-change callbacks grouped by state value. Subscribe wraps each callback in a
 * WeakAction tied to its recipient and adds it to that state's list; GoToState runs the live
 * callbacks and prunes entries whose Action is null; Unsubscribe removes one matching callback,
 * and Reset drops everything. The dictionary's lock guards finding or creating a list, while each
 * list's own lock guards its edits and invocations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvotra.Common;
using Cyvotra.Extensions;
using StateSubscriptions =
    System.Collections.Generic.Dictionary<object, System.Collections.Generic.List<Cyvotra.Common.WeakAction>>;

// ReSharper disable ThrowingSystemException

namespace Cyvotra.ViewModels
{
    public class ConversationStateManager : IStateManager
    {
        /// <summary>
        /// Maps each state, boxed as object and compared by its own Equals, to its callback list;
        /// lists are created on first Subscribe and removed only by Reset.
        /// </summary>
        private readonly StateSubscriptions stateSubscriptions = new StateSubscriptions();

        #region IStateManager Members

        public void Subscribe<T>(object recipient, T state, Action stateChangedCallback)
        {
            VerifyArgument.IsNotNull(recipient);
            VerifyArgument.IsNotNull(stateChangedCallback);

            List<WeakAction> callbacks;

            lock (stateSubscriptions.SyncRoot())
            {
                callbacks = stateSubscriptions.GetOrCreate(state);
            }

            AddSubscription(recipient, stateChangedCallback, callbacks);
        }

        /// <summary>
        /// Matches by delegate alone, not recipient; does nothing if the state was never subscribed
        /// or the callback is absent.
        /// </summary>
        public void Unsubscribe<T>(T state, Action stateChangedCallback)
        {
            VerifyArgument.IsNotNull(stateChangedCallback);

            List<WeakAction> callbacks = GetCallbacksForState(state);

            if (callbacks != null)
            {
                RemoveSubscription(stateChangedCallback, callbacks);
            }
        }

        public void GoToState<T>(T state)
        {
            List<WeakAction> callbacks = GetCallbacksForState(state);

            if (callbacks != null)
            {
                // Callbacks run synchronously on the caller's thread, in subscription order.
                CallOrRemoveCallbacks(callbacks);
            }
        }

        public void Reset()
        {
            lock (stateSubscriptions.SyncRoot())
            {
                stateSubscriptions.Clear();
            }
        }

        #endregion

        private void AddSubscription(object recipient, Action stateChangedCallback,
            List<WeakAction> callbacks)
        {
            lock (callbacks.SyncRoot())
            {
                // Delegate equality means the same method on the same target, so subscribing that
                // pair twice to one state throws InvalidOperationException.
                bool isAlreadySubscribed =
                    callbacks.Any(reference => Equals(reference.Action, stateChangedCallback));

                if (isAlreadySubscribed)
                {
                    throw new InvalidOperationException(
                        "An object can only have one subscription to a state change.");
                }

                callbacks.Add(new WeakAction(recipient, stateChangedCallback));
            }
        }

        private void RemoveSubscription(Action stateChangedCallback, List<WeakAction> callbacks)
        {
            lock (callbacks.SyncRoot())
            {
                // At most one entry can match, since AddSubscription rejects duplicates.
                WeakAction reference =
                    callbacks.FirstOrDefault(r => Equals(r.Action, stateChangedCallback));

                if (reference != null)
                {
                    callbacks.Remove(reference);
                }
            }
        }

        private void CallOrRemoveCallbacks(List<WeakAction> callbacks)
        {
            lock (callbacks.SyncRoot())
            {
                var itemsToRemove = new List<WeakAction>();

                // The snapshot keeps the loop valid if a callback, re-entering the lock on this
                // thread, subscribes or unsubscribes on this same list.
                foreach (WeakAction callback in callbacks.ToArray())
                {
                    // Action is read once; a null result marks the entry as dead and it is removed
                    // after the loop.
                    Action action = callback.Action;

                    if (action != null)
                    {
                        action();
                    }
                    else
                    {
                        itemsToRemove.Add(callback);
                    }
                }

                foreach (WeakAction callback in itemsToRemove)
                {
                    callbacks.Remove(callback);
                }
            }
        }

        /// <summary>
        /// Returns null for a state that never had a subscriber, which both callers check.
        /// </summary>
        private List<WeakAction> GetCallbacksForState<T>(T state)
        {
            List<WeakAction> callbacks;

            lock (stateSubscriptions.SyncRoot())
            {
                stateSubscriptions.TryGetValue(state, out callbacks);
            }

            return callbacks;
        }
    }
}
