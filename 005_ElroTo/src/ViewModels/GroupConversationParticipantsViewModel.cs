namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    /// <summary>
    /// The other participants of a group conversation, kept current while the list is shown.
    /// </summary>
    public sealed class GroupConversationParticipantsViewModel : ViewModelBase, IDisposable
    {
        private readonly uint conversationOid;
        private readonly IMessagesService messagesService;
        private readonly IContactsService contactsService;
        private readonly IParticipantViewModelFactory participantViewModelFactory;
        private readonly ObservableCollection<ParticipantViewModel> participants = new ObservableCollection<ParticipantViewModel>();
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("GroupConversationParticipantsViewModel");

        private IDisposable conversationSubscription;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupConversationParticipantsViewModel"/> class.
        /// </summary>
        /// <param name="conversationOid">The group conversation's id.</param>
        /// <param name="messagesService">The messages service.</param>
        /// <param name="contactsService">The service that knows the participants as contacts.</param>
        /// <param name="participantViewModelFactory">The factory of the participant items.</param>
        public GroupConversationParticipantsViewModel(uint conversationOid, IMessagesService messagesService, IContactsService contactsService, IParticipantViewModelFactory participantViewModelFactory)
        {
            VerifyArgument.IsNotNull(messagesService, "messagesService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(participantViewModelFactory, "participantViewModelFactory");

            this.conversationOid = conversationOid;
            this.messagesService = messagesService;
            this.contactsService = contactsService;
            this.participantViewModelFactory = participantViewModelFactory;
        }

        /// <summary>
        /// Gets the participants, as loaded by <see cref="LoadParticipants"/>.
        /// </summary>
        public ObservableCollection<ParticipantViewModel> Participants
        {
            get { return this.participants; }
        }

        /// <summary>
        /// Loads the participants, and from then on follows the conversation's changes of participants.
        /// </summary>
        public void LoadParticipants()
        {
            this.Reload();

            // Only the first call subscribes. Later calls just reload, so calling this again never
            // adds a second subscription.
            if (this.conversationSubscription == null)
            {
                this.conversationSubscription = this.messagesService.ObserveConversationsAsync(
                    existing => { },
                    null,
                    conversation =>
                    {
                        // The callback fires for changes to every conversation. Only changes to
                        // this one reload the list, and that reload runs on the UI thread.
                        if (conversation != null && conversation.Oid == this.conversationOid)
                        {
                            DispatcherHelper.InvokeOnUiThread(this.Reload);
                        }
                    });
            }
        }

        /// <summary>
        /// Gets the ids of the conversation's participants.
        /// </summary>
        /// <returns>The ids.</returns>
        public IList<string> GetParticipantsIds()
        {
            return this.messagesService.GetConversationParticipants(this.conversationOid);
        }

        /// <summary>
        /// Stops following the conversation.
        /// </summary>
        public void Dispose()
        {
            // Nothing is released unless the guard allows it and LoadParticipants has already
            // subscribed. Otherwise Dispose does nothing.
            if (this.disposeGuard.CanDispose && this.conversationSubscription != null)
            {
                this.conversationSubscription.Dispose();
            }
        }

        private void Reload()
        {
            var ids = this.GetParticipantsIds();
            // The list is left alone when the ids match in the same order. A notification that
            // leaves the participants unchanged therefore keeps the existing items. The same ids
            // in another order count as a change.
            if (ids.SequenceEqual(this.participants.Select(item => item.ParticipantId)))
            {
                return;
            }

            // Every item is replaced, so each participant gets a fresh view model built from the
            // contact's current state.
            this.participants.Clear();
            foreach (var id in ids)
            {
                this.participants.Add(this.participantViewModelFactory.CreateViewModel(this.CreateParticipant(id)));
            }
        }

        /// <summary>
        /// This takes a snapshot of the contact at reload time. A later change of name, buddy or
        /// blocked state shows only after the ids change and the list is rebuilt.
        /// </summary>
        private Participant CreateParticipant(string id)
        {
            return new Participant
            {
                ParticipantId = id,
                DisplayName = this.contactsService.GetDisplayName(id),
                IsAuthorized = this.contactsService.IsBuddy(id),
                IsBlocked = this.contactsService.IsBlockedContact(id),
                IsCyvotraOut = this.contactsService.IsPstnContact(id),
            };
        }
    }
}
