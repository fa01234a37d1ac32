/*
 * Builds one-to-one conversation view models for a contact, creating the state manager, profile
 * view model and messages view model they need and passing on shared services. Both
 * CreateViewModel overloads follow the same steps; the one taking conversationOid only passes that
 * id on to the messages view model factory. The isNativeContact flag is handed to both child
 * factories and also selects which of the two contacts services the new view model uses. The
 * MessagesListViewModel is one instance shared by every view model built here.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Resources;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    public class ConversationFactory : IConversationFactory
    {
        private readonly IEventAggregator eventAggregator;

        private readonly IAlertService alertService;

        /// <summary>
        /// Both contacts services share the IContactsService type, so only the constructor's
        /// parameter order tells them apart; swapping the arguments would send native contacts to
        /// the Cyvotra service and the reverse.
        /// </summary>
        private readonly IContactsService cyvotraContactsService;

        private readonly IContactsService nativeContactsService;

        private readonly IMessageBoxService messageBoxService;

        private readonly INavigationService navigationService;

        private readonly IConversationMessagesViewModelFactory conversationMessagesViewModelFactory;

        private readonly IProfileViewModelFactory profileViewModelFactory;

        private readonly MessagesListViewModel messagesListViewModel;

        /// <summary>
        /// Supplies the state manager per contact id; ConversationStateManagerFactory, for example,
        /// returns the same cached manager for repeated ids.
        /// </summary>
        private readonly IStateManagerFactory stateManagerFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConversationFactory"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="alertService">The alert service.</param>
        /// <param name="nativeContactsService">The native contacts service.</param>
        /// <param name="cyvotraContactsService">The cyvotra contacts service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="conversationMessagesViewModelFactory">The conversation messages view model factory.</param>
        /// <param name="profileViewModelFactory">The profile view model factory.</param>
        /// <param name="stateManagerFactory">The state manager factory.</param>
        /// <param name="messagesListViewModel">The messages list view model.</param>
        public ConversationFactory(
            IEventAggregator eventAggregator,
            IAlertService alertService,
            IContactsService nativeContactsService,
            IContactsService cyvotraContactsService,
            IMessageBoxService messageBoxService,
            INavigationService navigationService,
            IConversationMessagesViewModelFactory conversationMessagesViewModelFactory,
            IProfileViewModelFactory profileViewModelFactory,
            IStateManagerFactory stateManagerFactory,
            MessagesListViewModel messagesListViewModel)
        {
            // Every dependency is checked before any field is assigned.
            VerifyArgument.IsNotNull(eventAggregator, "eventAggregator");
            VerifyArgument.IsNotNull(alertService, "alertService");
            VerifyArgument.IsNotNull(nativeContactsService, "nativeContactsService");
            VerifyArgument.IsNotNull(cyvotraContactsService, "cyvotraContactsService");
            VerifyArgument.IsNotNull(messageBoxService, "messageBoxService");
            VerifyArgument.IsNotNull(navigationService, "navigationService");
            VerifyArgument.IsNotNull(conversationMessagesViewModelFactory, "conversationMessagesViewModelFactory");
            VerifyArgument.IsNotNull(profileViewModelFactory, "profileViewModelFactory");
            VerifyArgument.IsNotNull(stateManagerFactory, "stateManagerFactory");
            VerifyArgument.IsNotNull(messagesListViewModel, "messagesListViewModel");

            this.eventAggregator = eventAggregator;
            this.alertService = alertService;
            this.nativeContactsService = nativeContactsService;
            this.cyvotraContactsService = cyvotraContactsService;
            this.messageBoxService = messageBoxService;
            this.navigationService = navigationService;
            this.conversationMessagesViewModelFactory = conversationMessagesViewModelFactory;
            this.profileViewModelFactory = profileViewModelFactory;
            this.stateManagerFactory = stateManagerFactory;
            this.messagesListViewModel = messagesListViewModel;
        }

        public ConversationViewModelBase CreateViewModel(string contactId, bool isNativeContact)
        {
            // The contact id keys the state manager and both child view models, so it is checked
            // before any factory runs.
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            // The state manager goes only to the profile view model; the messages view model and
            // the conversation view model do not receive it.
            var stateManager = this.stateManagerFactory.CreateStateManager(contactId);
            var profileViewModel = this.profileViewModelFactory.CreateViewModel(contactId, isNativeContact, stateManager);
            var conversationMessagesViewModel = this.conversationMessagesViewModelFactory.CreateViewModel(contactId, isNativeContact);
            // true selects nativeContactsService, false cyvotraContactsService; the same flag was
            // already given to both child factories.
            var contactService = isNativeContact ? this.nativeContactsService : this.cyvotraContactsService;

            // contactService is the only dependency chosen per call; the other services and
            // messagesListViewModel are the factory's shared instances.
            var conversationViewModel = new OneToOneConversationViewModel(contactId, this.eventAggregator, this.alertService, contactService, this.messageBoxService, this.navigationService, conversationMessagesViewModel, profileViewModel, this.messagesListViewModel);
            return conversationViewModel;
        }

        /// <summary>
        /// Same as the overload above except that conversationOid is passed to the messages view
        /// model factory; the state manager is still keyed by contactId, not by conversationOid.
        /// </summary>
        public ConversationViewModelBase CreateViewModel(uint conversationOid, string contactId, bool isNativeContact)
        {
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            var stateManager = this.stateManagerFactory.CreateStateManager(contactId);
            var profileViewModel = this.profileViewModelFactory.CreateViewModel(contactId, isNativeContact, stateManager);
            var conversationMessagesViewModel = this.conversationMessagesViewModelFactory.CreateViewModel(conversationOid, contactId, isNativeContact);
            var contactService = isNativeContact ? this.nativeContactsService : this.cyvotraContactsService;

            var conversationViewModel = new OneToOneConversationViewModel(contactId, this.eventAggregator, this.alertService, contactService, this.messageBoxService, this.navigationService, conversationMessagesViewModel, profileViewModel, this.messagesListViewModel);
            return conversationViewModel;
        }
    }
}
