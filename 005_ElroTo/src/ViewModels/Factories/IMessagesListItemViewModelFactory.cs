/*
 * Builds a messages list item for a conversation, given a callback that takes a uint timestamp.
 */
using System;
using Cyvotra.Model;

namespace Cyvotra.ViewModels.Factories
{
    public interface IMessagesListItemViewModelFactory
    {
        MessagesListItemViewModel CreateViewModel(Conversation conversation, Action<uint> lastActivityTimestampUpdatedAction);
    }
}
