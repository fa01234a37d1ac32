namespace Cyvotra.Common
{
    using System;

    /// <summary>
    /// This class <see cref="IEventAggregatorExtensions"/> provides the extension methods 
    /// on <see cref="IEventAggregator"/>.
    /// </summary>
    public static class IEventAggregatorExtensions
    {
        #region Publish

        /// <summary>
        /// Publishes a Composite Event.
        /// </summary>
        /// <typeparam name="TEventType">Event being published.</typeparam>
        /// <param name="source"><see cref="IEventAggregator"/> of events.</param>
        /// <returns>IEventAggregator containing the events.</returns>
        /// <remarks>
        /// Calling this method is similar to executing <see cref="IEventAggregator.GetEvent{TEventType}"/> and 
        /// calling its <see cref="CompositePresentationEvent.Publish()"/> method, as follows:
        /// 
        /// <code>
        /// IEventAggregator aggregator;
        /// Event event = aggregator.GetEvent SomethingHappenedEvent();
        /// event.Publish();
        /// </code>
        /// </remarks>
        public static IEventAggregator Publish<TEventType>(this IEventAggregator source)
                                        where TEventType : CompositePresentationEvent, new()
        {
            // The aggregator is checked before GetEvent is called, so a null source fails here
            // rather than inside the event lookup.
            VerifyArgument.IsNotNull(source);

            // The constraint on TEventType must be at least as strict as the one GetEvent
            // declares, or this call will not compile.
            var compositeEvent = source.GetEvent<TEventType>();
            compositeEvent.Publish();

            // The same aggregator is returned so that calls can chain, e.g.
            // aggregator.Subscribe<A>(this, OnA).Publish<B>().
            return source;
        }

        /// <summary>
        /// Publishes a generic Composite Event.
        /// </summary>
        /// <typeparam name="TEventType">Event being published.</typeparam>
        /// <typeparam name="TPayload">Payload being passed to the published event.</typeparam>
        /// <param name="source">The <see cref="IEventAggregator"/> of events.</param>
        /// <param name="payload">Object being broadcasted.</param>
        /// <returns>IEventAggregator containing the events.</returns>
        /// <remarks>
        /// Calling this method is similar to executing <see cref="IEventAggregator.GetEvent{TEventType}"/> and 
        /// calling its <see cref="CompositePresentationEvent.Publish(TPayload)"/> method, as follows:
        /// 
        /// <code>
        /// IEventAggregator aggregator;
        /// Event event = aggregator.GetEvent FavoriteChanged();
        /// event.Publish(FavoritePayload);
        /// </code>
        /// </remarks>
        public static IEventAggregator Publish<TEventType, TPayload>(this IEventAggregator source, TPayload payload)
                                        where TEventType : CompositePresentationEvent<TPayload>, new()
        {
            // Only the aggregator is checked. The payload is passed on unchanged and may be null
            // when TPayload allows it.
            VerifyArgument.IsNotNull(source);

            var compositeEvent = source.GetEvent<TEventType>();
            compositeEvent.Publish(payload);

            return source;
        }

        #endregion

        #region Subscribe

        /// <summary>
        /// Subscribes a delegate that will be called when the <see cref="CompositePresentationEvent"/> is published.
        /// </summary>
        /// <typeparam name="TEventType">Event being published.</typeparam>
        /// <param name="source"><see cref="IEventAggregator"/> of events.</param>
        /// <param name="recipient">The recipient.</param>
        /// <param name="action">The action.</param>
        /// <returns>IEventAggregator containing the events.</returns>
        /// <remarks>
        /// Calling this method is similar to executing <see cref="CompositePresentationEvent.Subscribe(object, Action)"/>, as follows:
        /// 
        /// <code>
        /// IEventAggregator aggregator;        
        /// aggregator.GetEvent SomethingHappenedEvent().Subscribe(OnSomethingHappenedEvent);
        /// </code>
        /// </remarks>
        public static IEventAggregator Subscribe<TEventType>(this IEventAggregator source, object recipient, Action action)
                                        where TEventType : CompositePresentationEvent, new()
        {
            // All three arguments are checked before the event is looked up, so a failed check
            // leaves no subscription behind.
            VerifyArgument.IsNotNull(source);
            VerifyArgument.IsNotNull(recipient);
            VerifyArgument.IsNotNull(action);

            var compositeEvent = source.GetEvent<TEventType>();
            compositeEvent.Subscribe(recipient, action);

            return source;
        }

        /// <summary>
        /// Subscribes a delegate that will be called when the <see cref="CompositePresentationEvent"/> is published.
        /// </summary>
        /// <typeparam name="TEventType">Event being published.</typeparam>
        /// <typeparam name="TPayload">Payload being published.</typeparam>
        /// <param name="source"><see cref="IEventAggregator"/> of events.</param>
        /// <param name="recipient">The recipient.</param>
        /// <param name="action">The action.</param>
        /// <returns>IEventAggregator containing the events.</returns>
        /// <remarks>
        /// Calling this method is similar to executing <see cref="CompositePresentationEvent&lt;TPayload>.Subscribe(object, Action{TPayload})"/>, as follows:
        /// 
        /// <code>
        /// IEventAggregator aggregator;        
        /// aggregator.GetEvent AnotherHappenedEvent().Subscribe(OnAnotherHappenedEvent);
        /// </code>
        /// </remarks>
        public static IEventAggregator Subscribe<TEventType, TPayload>(this IEventAggregator source, object recipient, Action<TPayload> action)
                                        where TEventType : CompositePresentationEvent<TPayload>, new()
        {
            // These are the same checks as in the non-generic overload. TPayload must be the
            // payload type of the event's base class, as the constraint requires.
            VerifyArgument.IsNotNull(source);
            VerifyArgument.IsNotNull(recipient);
            VerifyArgument.IsNotNull(action);

            var compositeEvent = source.GetEvent<TEventType>();
            compositeEvent.Subscribe(recipient, action);

            return source;
        }

        #endregion

        #region Unsubscribe

        /// <summary>
        /// Unsubscribes a delegate from an event.
        /// </summary>
        /// <typeparam name="TEventType">Event being published.</typeparam>
        /// <param name="source"><see cref="IEventAggregator"/> of events.</param>
        /// <param name="action">The action.</param>
        /// <returns>IEventAggregator containing the events.</returns>
        /// <remarks>
        /// Calling this method is similar to executing <see cref="CompositePresentationEvent.Unsubscribe(System.Action)"/>, as follows:
        /// 
        /// <code>
        /// IEventAggregator aggregator;
        /// aggregator.GetEvent SomethingHappenedEvent().Unsubscribe(OnSomethingHappenedEvent);
        /// </code>
        /// </remarks>
        public static IEventAggregator Unsubscribe<TEventType>(this IEventAggregator source, Action action)
                                        where TEventType : CompositePresentationEvent, new()
        {
            // No recipient is taken here. The event is picked by TEventType and the subscription
            // is given to Unsubscribe by the action alone.
            VerifyArgument.IsNotNull(source);
            VerifyArgument.IsNotNull(action);

            var compositeEvent = source.GetEvent<TEventType>();
            compositeEvent.Unsubscribe(action);

            return source;
        }

        /// <summary>
        /// Unsubscribes a delegate from an event.
        /// </summary>
        /// <typeparam name="TEventType">Event being published.</typeparam>
        /// <typeparam name="TPayload">Payload being passed to the published event.</typeparam>
        /// <param name="source"><see cref="IEventAggregator"/> of events.</param>
        /// <param name="action">The action.</param>
        /// <returns>IEventAggregator containing the events.</returns>
        /// <remarks>
        /// Calling this method is similar to executing <see cref="CompositePresentationEvent&lt;TPayload>.Unsubscribe(System.Action{TPayload})"/>, as follows:
        /// 
        /// <code>
        /// IEventAggregator aggregator;
        /// aggregator.GetEvent AnotherHappenedEvent().Unsubscribe(OnAnotherHappenedEvent);
        /// </code>
        /// </remarks>
        public static IEventAggregator Unsubscribe<TEventType, TPayload>(this IEventAggregator source, Action<TPayload> action)
                                        where TEventType : CompositePresentationEvent<TPayload>, new()
        {
            // The checks run before GetEvent, so a null argument never reaches Unsubscribe.
            VerifyArgument.IsNotNull(source);
            VerifyArgument.IsNotNull(action);

            var compositeEvent = source.GetEvent<TEventType>();
            compositeEvent.Unsubscribe(action);

            return source;
        }
        #endregion
    }
}
