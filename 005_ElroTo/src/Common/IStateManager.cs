namespace Cyvotra.Common
{
    using System;

    /// <summary>
    /// Lets the parts of one conversation tell each other which state it has gone to
    /// (orientation, pivot header, navigation), without knowing each other.
    /// </summary>
    public interface IStateManager
    {
        /// <summary>
        /// Calls the callback each time the given state is gone to.
        /// </summary>
        /// <typeparam name="T">The type of the state.</typeparam>
        /// <param name="recipient">The object the callback belongs to.</param>
        /// <param name="state">The state.</param>
        /// <param name="stateChangedCallback">The callback.</param>
        void Subscribe<T>(object recipient, T state, Action stateChangedCallback);

        /// <summary>
        /// Stops calling the callback for the given state.
        /// </summary>
        /// <typeparam name="T">The type of the state.</typeparam>
        /// <param name="state">The state.</param>
        /// <param name="stateChangedCallback">The callback given to <see cref="Subscribe{T}"/>.</param>
        void Unsubscribe<T>(T state, Action stateChangedCallback);

        /// <summary>
        /// Goes to the state: calls every callback subscribed to it.
        /// </summary>
        /// <typeparam name="T">The type of the state.</typeparam>
        /// <param name="state">The state.</param>
        void GoToState<T>(T state);

        /// <summary>
        /// Removes every subscription.
        /// </summary>
        void Reset();
    }
}
