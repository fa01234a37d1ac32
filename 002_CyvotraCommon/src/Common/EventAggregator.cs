namespace Cyvotra.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implements <see cref="IEventAggregator"/>: holds one instance of each event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// The events, one per type.
        /// </summary>
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        /// <summary>
        /// Gets the single instance of an event managed by this aggregator, creating it on first use.
        /// </summary>
        /// <typeparam name="TEventType">The type of event to get.</typeparam>
        /// <returns>The single instance of the event of type <typeparamref name="TEventType"/>.</returns>
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            // The lock makes concurrent first calls for one type share a single instance.
            lock (this.events)
            {
                EventBase existing;
                if (!this.events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    this.events.Add(typeof(TEventType), existing);
                }

                // The key is the instance's own type, so this cast cannot fail.
                return (TEventType)existing;
            }
        }
    }
}
