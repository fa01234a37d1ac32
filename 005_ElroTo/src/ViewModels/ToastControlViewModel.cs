/*
 * Keeps a first-in, first-out queue of text message view models for toasts and filters messages
 * when they are pushed. A message is queued only if it is not inline and its author is not the
 * user name the account service reports at that moment.
 */
namespace Cyvotra.ViewModels
{
    using System.Collections.Generic;
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    public sealed class ToastControlViewModel : ViewModelBase
    {
        private readonly IAccountService accountService;
        private readonly List<TextMessageViewModel> messageList = new List<TextMessageViewModel>();

        public ToastControlViewModel(IAccountService accountService)
        {
            VerifyArgument.IsNotNull(accountService, "accountService");
            this.accountService = accountService;
        }

        public int Count
        {
            get
            {
                return this.messageList.Count;
            }
        }

        public void PushMessage(TextMessageViewModel newMessage)
        {
            VerifyArgument.IsNotNull(newMessage, "newMessage");

            // The user name is fetched again on every push, and messages that fail the test are
            // dropped silently.
            if (!newMessage.IsInlineMessage && (newMessage.Author != accountService.GetUserName()))
            {
                this.messageList.Add(newMessage);
            }
        }

        public TextMessageViewModel PopMessage()
        {
            // Callers must check Count first, because on an empty list this index throws
            // ArgumentOutOfRangeException. Removing index 0 keeps the remaining messages in
            // arrival order.
            var msg = this.messageList[0];
            this.messageList.RemoveAt(0);

            return msg;
        }

        public void ClearMessages()
        {
            this.messageList.Clear();
        }
    }
}
