using System;
using System.Collections.Generic;
using Cyvotra.Events;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates list of specific conversations.
    /// </summary>
    public interface IConversationCollection : IEnumerable<IConversationFacade>
    {
        /// <summary>
        /// Synchronization object for multithreading purpose.
        /// </summary>
        object SyncRoot { get; }

        #region EVENTS

        /// <summary>Occurs when any conversation is added to the list.</summary>
        event EventHandler<ConversationsChangedEventArgs> Added;

        /// <summary>Occurs when any conversation is removed from the list</summary>
        event EventHandler<ConversationsChangedEventArgs> Removed;

        #endregion

        /// <summary>
        /// Starts observing conversation events.
        /// </summary>
        void StartObserving();
    }
}
