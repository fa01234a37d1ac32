namespace Cyvotra.ViewModels
{
    using System;
    using Cyvotra.Services;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;

    /// <summary>
    /// The half of the ViewModelLocator that connects each lazily created view model, factory and service
    /// to the method that creates it.
    /// </summary>
    public sealed partial class ViewModelLocator
    {
        /// <summary>
        /// Connects every lazy field to its Initialize* method. Called at start and again after each logout,
        /// once the service locator is (re)built; nothing is created until it is first read. What is created
        /// and disposable is disposed by DisposeViewModels, except the login and logout view models, which
        /// outlive the logout and are disposed by ClearLogoutContext.
        /// </summary>
        private void InitializeViewModels()
        {
            this.callViewModelFactory = new Lazy<ICallViewModelFactory>(this.InitializeCallViewModelFactory, this.DisposeWithViewModels);
            this.conversationViewModelFactory = new Lazy<IConversationViewModelFactory>(this.InitializeConversationViewModelFactory, this.DisposeWithViewModels);
            this.conversationMessagesViewModelFactory = new Lazy<IConversationMessagesViewModelFactory>(this.InitializeConversationMessageViewModelFactory, this.DisposeWithViewModels);
            this.setTopicViewModelFactory = new Lazy<ISetTopicViewModelFactory>(this.InitializeSetTopicViewModelFactory, this.DisposeWithViewModels);
            this.groupConversationViewModelFactory = new Lazy<IGroupConversationViewModelFactory>(this.InitializeGroupConversationViewModelFactory, this.DisposeWithViewModels);
            this.unreadConversationCountViewModel = new Lazy<UnreadConversationCountViewModel>(this.InitializeUnreadConversationCountViewModel, this.DisposeWithViewModels);
            this.groupConversationMessagesViewModelFactory = new Lazy<IGroupConversationMessagesViewModelFactory>(this.InitializeGroupConversationMessageViewModelFactory, this.DisposeWithViewModels);
            this.groupConversationParticipantsViewModelFactory = new Lazy<IGroupConversationParticipantsViewModelFactory>(this.InitializeGroupConversationParticipantsViewModelFactory, this.DisposeWithViewModels);
            this.textMessageViewModelFactory = new Lazy<ITextMessageViewModelFactory>(InitializeTextMessageViewModelFactory, this.DisposeWithViewModels);
            this.messagesListItemViewModelFactory = new Lazy<IMessagesListItemViewModelFactory>(this.InitializeMessagesListItemViewModelFactory, this.DisposeWithViewModels);
            this.messagesListViewModel = new Lazy<MessagesListViewModel>(this.InitializeMessagesListViewModel, this.DisposeWithViewModels);
            this.participantViewModelFactory = new Lazy<IParticipantViewModelFactory>(InitializeParticipantViewModelFactory, this.DisposeWithViewModels);
            this.contactSelectionItemViewModelFactory = new Lazy<ContactSelectionItemViewModelFactory>(this.InitializeSelectionItemViewModelFactory, this.DisposeWithViewModels);
            this.conversationStateManagerFactory = new Lazy<IStateManagerFactory>(InitializeConversationStateManagerFactory, this.DisposeWithViewModels);
            this.contactSelectionViewModelFactory = new Lazy<ContactSelectionViewModelFactory>(this.InitializeSelectionViewModelFactory, this.DisposeWithViewModels);
            this.contactsListItemViewModelFactory = new Lazy<ContactsListItemViewModelFactory>(this.InitializeContactsListItemViewModelFactory, this.DisposeWithViewModels);
            this.nativeContactsListItemViewModelFactory = new Lazy<ContactsListItemViewModelFactory>(this.InitializeNativeContactsListItemViewModelFactory, this.DisposeWithViewModels);
            this.cyvotraOutContactViewModelFactory = new Lazy<CyvotraOutContactViewModelFactory>(this.InitializeCyvotraOutContactViewModelFactory, this.DisposeWithViewModels);
            this.countryFlagViewModelFactory = new Lazy<CountryFlagViewModelFactory>(this.InitializeCountryFlagViewModelFactory, this.DisposeWithViewModels);
            this.profileViewModelFactory = new Lazy<IProfileViewModelFactory>(this.InitializeProfileViewModelFactory, this.DisposeWithViewModels);
            this.contactsViewModel = new Lazy<ContactsViewModel>(this.InitializeContactsViewModel, this.DisposeWithViewModels);
            this.loginViewModel = new Lazy<LoginViewModel>(this.InitializeLoginViewModel);
            this.logoutViewModel = new Lazy<LogoutViewModel>(this.InitializeLogoutViewModel);
            this.homePageViewModel = new Lazy<HomePageViewModel>(this.InitializeHomePageViewModel, this.DisposeWithViewModels);
            this.toastControlViewModel = new Lazy<ToastControlViewModel>(this.InitializeToastControlViewModel, this.DisposeWithViewModels);
            this.accountViewModel = new Lazy<AccountViewModel>(this.InitializeAccountViewModel, this.DisposeWithViewModels);
            this.settingsViewModel = new Lazy<SettingsViewModel>(InitializeSettingsViewModel, this.DisposeWithViewModels);
            this.splashViewModel = new Lazy<SplashViewModel>(this.InitializeSplashViewModel, this.DisposeWithViewModels);
            this.blockedUsersViewModel = new Lazy<BlockedContactsViewModel>(this.InitializeBlockedUsersViewModel, this.DisposeWithViewModels);
            this.searchDirectoryViewModel = new Lazy<SearchDirectoryViewModel>(this.InitializeSearchDirectoryViewModel, this.DisposeWithViewModels);
            this.conversationFactory = new Lazy<IConversationFactory>(this.InitializeConversationFactory, this.DisposeWithViewModels);
            this.chatMessageVibrationService = new Lazy<IChatMessageVibrationService>(this.InitializeChatMessageVibrationService, this.DisposeWithViewModels);
        }

        /// <summary>
        /// Adds a newly created object to those that DisposeViewModels disposes, if it is disposable.
        /// </summary>
        /// <param name="created">The object just created.</param>
        private void DisposeWithViewModels(object created)
        {
            var disposable = created as IDisposable;
            if (disposable != null)
            {
                this.disposables.Add(disposable);
            }
        }
    }
}
