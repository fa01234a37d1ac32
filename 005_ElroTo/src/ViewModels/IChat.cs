using Cyvotra.Common;
using System;
using System.Windows;
using System.Windows.Input;

namespace Cyvotra.ViewModels
{
    /// <summary>
    /// This is the common interface shared between Text chat and Video (Joyn) chat. <br/>
    /// </summary>
    public interface IChat
    {
        ObservableKeyCollection<uint, TextMessageViewModel> BoundMessages { get; }

        /// <summary>
        /// Controls whether the chat view model should process any calls to SendMessage.
        /// </summary>
        bool IsChatBoxVisible { get; set; }

        bool ShouldSetMessagesToRead { get; set; }

        /// <summary>
        /// A Visibility rather than a bool, so the view can bind it without a converter.
        /// </summary>
        Visibility HaveMoreMessagesIndicatorVisibility { get; }
        /// <summary>
        /// Command from the View to send a message.
        /// </summary>
        ICommand SendNewMessageCommand { get; }
        ICommand LoadMoreMessagesCommand { get; }
        void StartSubscribingToMessages();

        void StopSubscribingToMessages();

        /// <summary>
        /// Register and unregister take the same delegate type, so pass the same handler to both.
        /// </summary>
        void RegisterForNewMessages(Action<TextMessageViewModel> action);
        void UnregisterForNewMessages(Action<TextMessageViewModel> action);
        /// <summary>
        /// The direct path for sending; SendNewMessageCommand is the one bound from the view.
        /// </summary>
        void SendNewMessage(string text);

        bool IsSIPVisible { get; set; }
        bool IsLandscape { get; set;}
    }
}
