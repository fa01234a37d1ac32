namespace Cyvotra.ViewModels
{
    using System.Windows.Input;
    using Microsoft.Phone.Reactive;
    using Cyvotra.Common;

    /// <summary>
    /// Base of the view models of a conversation (one-to-one or group): the event aggregator the conversation
    /// publishes on, the subscriptions it holds, and the command that adds participants.
    /// </summary>
    public abstract class ConversationViewModelBase : ViewModelBase
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Subclasses add their subscriptions here, so one object holds every subscription of the
        /// conversation.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private ICommand addParticipantsCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversationViewModelBase"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        protected ConversationViewModelBase(IEventAggregator eventAggregator)
        {
            // Checked before the assignment, so the aggregator field is never null once the object
            // exists.
            VerifyArgument.IsNotNull(eventAggregator, "eventAggregator");

            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Gets the command that adds participants to the conversation.
        /// </summary>
        public ICommand AddParticipants
        {
            // Built on first read and then reused, so every binding gets the same command
            // instance. It calls the virtual OnAddParticipants, so a subclass override takes
            // effect.
            get { return this.addParticipantsCommand ?? (this.addParticipantsCommand = new RelayCommand(this.OnAddParticipants)); }
        }

        /// <summary>
        /// Gets the event aggregator.
        /// </summary>
        protected IEventAggregator EventAggregator
        {
            get { return this.eventAggregator; }
        }

        /// <summary>
        /// Gets the subscriptions that end with the conversation.
        /// </summary>
        protected CompositeDisposable Disposables
        {
            get { return this.disposables; }
        }

        /// <summary>
        /// Called when the user asks to add participants.
        /// </summary>
        protected virtual void OnAddParticipants()
        {
        }
    }
}
