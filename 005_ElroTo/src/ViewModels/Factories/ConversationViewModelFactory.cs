namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    /// <summary>
    /// Creates the view model of the conversation page: a one-to-one conversation with a contact, or the
    /// conversation of a conference call.
    /// </summary>
    public class ConversationViewModelFactory : IConversationViewModelFactory
    {
        /// <summary>
        /// Both services have the same interface type, so only their constructor order tells them
        /// apart: the address book service comes first.
        /// </summary>
        private readonly IContactsService nativeContactsService;
        private readonly IContactsService contactsService;
        private readonly ICallService callService;
        private readonly ICallViewModelFactory callViewModelFactory;
        private readonly IEventAggregator eventAggregator;
        private readonly IPhotoCameraService photoCameraService;
        private readonly IStateManagerFactory stateManagerFactory;
        private readonly IConversationFactory conversationFactory;
        private readonly IMessageBoxService messageBoxService;
        private readonly INavigationService navigationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversationViewModelFactory"/> class.
        /// </summary>
        /// <param name="nativeContactsService">The phone's address book service.</param>
        /// <param name="contactsService">The contacts service.</param>
        /// <param name="callService">The call service.</param>
        /// <param name="callViewModelFactory">The call view model factory.</param>
        /// <param name="profileViewModelFactory">The profile view model factory.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="photoCameraService">The camera service.</param>
        /// <param name="stateManagerFactory">The state manager factory.</param>
        /// <param name="conversationFactory">The conversation factory.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="navigationService">The navigation service.</param>
        public ConversationViewModelFactory(
            IContactsService nativeContactsService,
            IContactsService contactsService,
            ICallService callService,
            ICallViewModelFactory callViewModelFactory,
            IProfileViewModelFactory profileViewModelFactory,
            IEventAggregator eventAggregator,
            IPhotoCameraService photoCameraService,
            IStateManagerFactory stateManagerFactory,
            IConversationFactory conversationFactory,
            IMessageBoxService messageBoxService,
            INavigationService navigationService)
        {
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNull(callService, "callService");
            VerifyArgument.IsNotNull(callViewModelFactory, "callViewModelFactory");
            VerifyArgument.IsNotNull(profileViewModelFactory, "profileViewModelFactory");
            VerifyArgument.IsNotNull(eventAggregator, "eventAggregator");
            VerifyArgument.IsNotNull(photoCameraService, "photoCameraService");
            VerifyArgument.IsNotNull(stateManagerFactory, "stateManagerFactory");
            VerifyArgument.IsNotNull(conversationFactory, "conversationFactory");
            VerifyArgument.IsNotNull(messageBoxService, "messageBoxService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");

            this.nativeContactsService = nativeContactsService;
            this.contactsService = contactsService;
            this.callService = callService;
            this.callViewModelFactory = callViewModelFactory;
            this.eventAggregator = eventAggregator;
            this.photoCameraService = photoCameraService;
            this.stateManagerFactory = stateManagerFactory;
            this.conversationFactory = conversationFactory;
            this.messageBoxService = messageBoxService;
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Creates the one-to-one conversation with the contact.
        /// </summary>
        /// <param name="contactId">The contact id.</param>
        /// <param name="isNativeContact">Whether the contact is from the phone's address book.</param>
        /// <returns>The conversation view model.</returns>
        public ConversationViewModel CreateOneToOneViewModel(string contactId, bool isNativeContact)
        {
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            // The call service looks up the conversation id from the contact.
            return this.Create(contactId, this.callService.GetConversationOid(contactId), false, isNativeContact);
        }

        /// <summary>
        /// Creates the one-to-one conversation of the given conversation id (e.g. an incoming call).
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="isNativeContact">Whether the contact is from the phone's address book.</param>
        /// <returns>The conversation view model.</returns>
        public ConversationViewModel CreateOneToOneViewModel(uint conversationOid, bool isNativeContact)
        {
            // The contact is the conversation's first participant. If the call service returns no
            // id, the check in Create throws.
            return this.Create(this.callService.FirstParticipantContactId(conversationOid), conversationOid, false, isNativeContact);
        }

        /// <summary>
        /// Creates the conversation of a conference call, shown with the call's creator.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <returns>The conversation view model.</returns>
        public ConversationViewModel CreateConferenceViewModel(uint conversationOid)
        {
            // A conference is always shown with its creator. It always uses the non-native
            // contacts service.
            return this.Create(this.callService.GetGroupCallCreator(conversationOid), conversationOid, true, false);
        }

        /// <summary>
        /// Creates the conversation of a conference call, shown with the given contact.
        /// </summary>
        /// <param name="conversationOid">The conversation id.</param>
        /// <param name="contactId">The contact id.</param>
        /// <returns>The conversation view model.</returns>
        public ConversationViewModel CreateConferenceViewModel(uint conversationOid, string contactId)
        {
            // The given contact is used as it is. Create rejects null or empty ids.
            return this.Create(contactId, conversationOid, true, false);
        }

        private ConversationViewModel Create(string contactId, uint conversationOid, bool isConferenceCall, bool isNativeContact)
        {
            // Every public method ends up here, so this check also covers contact ids that come
            // from the call service.
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            // A new state manager keyed by the contact id is created on every call. A conference
            // shown with different contacts therefore gets a different state manager for each.
            return new ConversationViewModel(
                contactId,
                conversationOid,
                isConferenceCall,
                isNativeContact ? this.nativeContactsService : this.contactsService,
                this.eventAggregator,
                this.callViewModelFactory,
                this.photoCameraService,
                this.stateManagerFactory.CreateStateManager(contactId),
                this.conversationFactory,
                this.messageBoxService,
                this.navigationService);
        }
    }
}
