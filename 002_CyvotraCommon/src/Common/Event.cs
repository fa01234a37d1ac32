namespace Cyvotra.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Base type of all published events.
    /// </summary>
    public abstract class EventBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventBase"/> class.
        /// </summary>
        protected EventBase()
        {
        }
    }

    /// <summary>
    /// This class represents the "published" event and is used as a reference type
    /// for subscription to the event.
    /// </summary>
    /// <remarks>
    /// Since it derives from EventBase, no payload object (<see cref="EventBase"/>) is sent to the subscribers.
    /// This implementation is WeakReferenece safe.
    /// </remarks>
    public class CompositePresentationEvent : EventBase
    {
        /// <summary>
        /// List holding all of actions.
        /// </summary>
        private readonly IList<WeakAction> actions = new List<WeakAction>();

        /// <summary>
        /// Subscribes delegate with no object parameter to be executed when the <see cref="CompositePresentationEvent"/> is published.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="action">The action.</param>
        /// <remarks>
        /// Subscribe method throws an ArgumentNullException when action is <see langword="null"/>.
        /// </remarks>
        public void Subscribe(object recipient, System.Action action)
        {
            // Only nulls are rejected; the same recipient and action may be subscribed twice and
            // then run twice per publish.
            VerifyArgument.IsNotNull(recipient);
            VerifyArgument.IsNotNull(action);

            this.actions.Add(new WeakAction(recipient, action));
        }

        /// <summary>
        /// Publishes this instance.
        /// </summary>
        public void Publish()
        {
            // Iterates a snapshot, so handlers may subscribe or unsubscribe during publishing and
            // dead entries can be removed inside the loop.
            foreach (var weakAction in this.actions.ToArray())
            {
                if (weakAction.IsAlive)
                {
                    var action = (Action)weakAction.Action;
                    action();
                }
                else
                {
                    // Subscriptions whose recipient was collected are dropped only here, lazily,
                    // when the event is next published.
                    this.actions.Remove(weakAction);
                }
            }
        }

        /// <summary>
        /// Clears all actions from the event.
        /// </summary>
        public void Clear()
        {
            this.actions.Clear();
        }

        /// <summary>
        /// Removes all subscriptions that match the specified <paramref name="action"/>. 
        /// </summary>
        /// <param name="action">The action to remove.</param>
        public void Unsubscribe(System.Action action)
        {
            // Delegate equality compares target and method, so a delegate rebuilt by WeakAction
            // still matches the one that was subscribed.
            var actionsToDelete = from r in this.actions
                                  where action.Equals(r.Action)
                                  select r;

            // Materialized first because removing from the list while the query enumerates it
            // would throw.
            foreach (var w in actionsToDelete.ToArray())
            {
                this.actions.Remove(w);
            }
        }
    }

    /// <summary>
    /// This class represents a typed published event and is used as a reference type
    /// for subscription to the event.
    /// </summary>
    /// <typeparam name="TPayload">Payload being passed in.</typeparam>
    /// <remarks>
    /// This class will pass one object of type <typeparamref name="TPayload"/> to subscribers. 
    /// Subscribers are held by a weak reference.
    /// </remarks>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        /// <summary>
        /// List holding all of actions.
        /// </summary>
        private readonly IList<WeakAction<TPayload>> actions;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositePresentationEvent&lt;TPayload>"/> class.
        /// </summary>
        public CompositePresentationEvent()
        {
            this.actions = new List<WeakAction<TPayload>>();
        }

        /// <summary>
        /// Subscribes delegate to be executed when the <see cref="CompositePresentationEvent&lt;TPayload>"/> is published.
        /// </summary>
        /// <param name="recipient">The recipient.</param>
        /// <param name="action">The action.</param>
        /// <remarks>
        /// Subscribe method throws an ArgumentNullException when action is <see langword="null"/>.
        /// </remarks>
        public void Subscribe(object recipient, Action<TPayload> action)
        {
            VerifyArgument.IsNotNull(recipient);
            VerifyArgument.IsNotNull(action);

            this.actions.Add(new WeakAction<TPayload>(recipient, action));
        }

        /// <summary>
        /// Publishes this instance.
        /// </summary>
        /// <param name="payload">The payload to broadcast.</param>
        public void Publish(TPayload payload)
        {
            // Snapshot for the same reason as in the non-generic Publish: handlers may change the
            // list while it is being published.
            foreach (var weakAction in this.actions.ToArray())
            {
                if (weakAction.IsAlive)
                {
                    var action = weakAction.Action;
                    action(payload);
                }
                else
                {
                    this.actions.Remove(weakAction);
                }
            }
        }

        /// <summary>
        /// Clears all actions from the event.
        /// </summary>
        public void Clear()
        {
            this.actions.Clear();
        }

        /// <summary>
        /// Removes all subscriptions that match the specified <paramref name="action"/>. 
        /// </summary>
        /// <param name="action">The action to remove.</param>
        public void Unsubscribe(Action<TPayload> action)
        {
            // Entries whose recipient was collected yield a null action and never match here; they
            // stay until the next Publish.
            var actionsToDelete = from r in this.actions
                                  where action.Equals(r.Action)
                                  select r;

            foreach (var w in actionsToDelete.ToArray())
            {
                this.actions.Remove(w);
            }
        }
    }
}
