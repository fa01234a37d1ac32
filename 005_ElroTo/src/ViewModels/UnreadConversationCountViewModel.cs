namespace Cyvotra.ViewModels
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// The number of conversations with unread messages, shown by the notification badge; kept current through
    /// the messages service's total unread conversation count updates.
    /// </summary>
    public sealed class UnreadConversationCountViewModel : ViewModelBase, IDisposable
    {
        private readonly IMessagesService messagesService;
        private readonly IDisposable subscription;
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("UnreadConversationCountViewModel");
        private int count;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnreadConversationCountViewModel"/> class.
        /// </summary>
        /// <param name="messagesService">The messages service.</param>
        public UnreadConversationCountViewModel(IMessagesService messagesService)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");

            this.messagesService = messagesService;
            this.count = messagesService.UnreadMessageCount;
            this.subscription = messagesService.RegisterForTotalUnreadConversationCountUpdates(this.OnCountUpdated);
        }

        /// <summary>
        /// Gets the number of conversations with unread messages.
        /// </summary>
        public int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// Gets the count as the badge shows it: empty when there is nothing unread.
        /// </summary>
        public string CountText
        {
            get { return this.count > 0 ? this.count.ToString(CultureInfo.CurrentCulture) : string.Empty; }
        }

        /// <summary>
        /// Gets the visibility of the badge: visible while something is unread.
        /// </summary>
        public Visibility BadgeVisibility
        {
            get { return this.count > 0 ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Ends the subscription.
        /// </summary>
        public void Dispose()
        {
            if (this.disposeGuard.CanDispose)
            {
                this.subscription.Dispose();
            }
        }

        private void OnCountUpdated()
        {
            int newCount = this.messagesService.UnreadMessageCount;
            DispatcherHelper.InvokeOnUiThread(() =>
            {
                if (this.count != newCount)
                {
                    this.count = newCount;
                    this.NotifyPropertyChanged("Count");
                    this.NotifyPropertyChanged("CountText");
                    this.NotifyPropertyChanged("BadgeVisibility");
                }
            });
        }
    }
}
