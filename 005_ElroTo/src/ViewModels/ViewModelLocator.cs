namespace Cyvotra.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using Microsoft.Devices;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Reactive;
    using Microsoft.Xna.Framework.Media;
    using Microsoft.Xna.Framework;
    using Cyvotra.Common;
    using Cyvotra.Model;
    using Cyvotra.Resources;
    using Cyvotra.Services;
    using Cyvotra.Services.Implementation;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.ViewModels.Factories;
    using Cyvotra.View;
    using Cyvotra.Services.Interfaces.CallManagement;
    using ComSkyLib;


    /// <summary>
    /// This class is a Factory and acts as a "Service Locator" to the ViewModels.
    /// As the name states this class locates the ViewModels (already instantiated or
    /// creates a new instance), this way we don't have to worry
    /// about managing the state of the ViewModels.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ViewModelLocator")]
    public sealed partial class ViewModelLocator : IDisposable
    {
        public event EventHandler OnRootFrameObscured;
        public event EventHandler OnRootFrameUnobscured;

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ViewModelLocator");

        private readonly IEventAggregator eventAggregator = new EventAggregator();
        private readonly IMessageBoxService messageBoxService = new MessageBoxService();
        private readonly INavigationService navigationService = new NavigationServiceFacade(LocationStrings.VIEW_HOME_SCREEN, LocationStrings.VIEW_CONVERSATION);        
        private readonly IPhotoCameraService photoCameraService = new PhotoCameraService(); 
        private readonly IDispatcherService dispatcherService = new DispatcherService();
        private readonly IPhoneApplicationService phoneApplicationService = new PhoneApplicationServiceFacade();
        private readonly IEffectService effectService = new EffectService();
        private CompositeDisposable disposables = new CompositeDisposable();
        private List<string> pendingCallerIds = new List<string>();     
  
        private bool isDialog;
        private uint conversationOid;
        private LogoutContext logoutContext = null;
        private IServiceLocator serviceLocator = null;                
        private Lazy<ICallViewModelFactory> callViewModelFactory;
        private Lazy<IConversationViewModelFactory> conversationViewModelFactory;
        private Lazy<IConversationMessagesViewModelFactory> conversationMessagesViewModelFactory;
        private Lazy<ISetTopicViewModelFactory> setTopicViewModelFactory;
        private Lazy<IGroupConversationViewModelFactory> groupConversationViewModelFactory;
        private Lazy<UnreadConversationCountViewModel> unreadConversationCountViewModel;        
        private Lazy<IGroupConversationMessagesViewModelFactory> groupConversationMessagesViewModelFactory;
        private Lazy<IGroupConversationParticipantsViewModelFactory> groupConversationParticipantsViewModelFactory;        
        private Lazy<ITextMessageViewModelFactory> textMessageViewModelFactory;
        private Lazy<IMessagesListItemViewModelFactory> messagesListItemViewModelFactory;
        private Lazy<MessagesListViewModel> messagesListViewModel;
        private Lazy<IParticipantViewModelFactory> participantViewModelFactory;
        private Lazy<ContactSelectionItemViewModelFactory> contactSelectionItemViewModelFactory;
        private Lazy<IStateManagerFactory> conversationStateManagerFactory;
        private Lazy<ContactSelectionViewModelFactory> contactSelectionViewModelFactory;
        private Lazy<ContactsListItemViewModelFactory> contactsListItemViewModelFactory;
        private Lazy<ContactsListItemViewModelFactory> nativeContactsListItemViewModelFactory;
        private Lazy<CyvotraOutContactViewModelFactory> cyvotraOutContactViewModelFactory;
        private Lazy<CountryFlagViewModelFactory> countryFlagViewModelFactory;
        private Lazy<IProfileViewModelFactory> profileViewModelFactory;
        private Lazy<ContactsViewModel> contactsViewModel;
        private Lazy<LoginViewModel> loginViewModel;
        private Lazy<LogoutViewModel> logoutViewModel;  
        private Lazy<HomePageViewModel> homePageViewModel;
        private Lazy<ToastControlViewModel> toastControlViewModel;  
        private Lazy<AccountViewModel> accountViewModel;
        private Lazy<SettingsViewModel> settingsViewModel;
        private Lazy<SplashViewModel> splashViewModel;
        private Lazy<BlockedContactsViewModel> blockedUsersViewModel;

        private Lazy<SearchDirectoryViewModel> searchDirectoryViewModel;

        private Lazy<IConversationFactory> conversationFactory;
        private Lazy<IChatMessageVibrationService> chatMessageVibrationService;
        private ISkyLibProvider skyLibProvider = null;
        private IDisposable playSoundDisposable = null;
        private bool isSpeakerSelected = false;
              
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            this.Initialize();
        }

        

        
        public bool IsScreenLocked
        {
            get;
            private set;
        }


        /// <summary>
        /// Dispose the view model locator
        /// </summary>
        public void Dispose()
        {
            if (this.disposeGuard.CanDispose)
            {
                this.disposables.Dispose();
                if (this.serviceLocator != null)
                {
                    this.serviceLocator.Dispose();
                    this.serviceLocator = null;
                }
            }
        }

        public void DisposeSkylibService()
        {
            if (this.serviceLocator != null)
            {
                IDisposable disposableService = this.serviceLocator.SkyLibService as IDisposable;
                if (disposableService != null)
                {
                    disposableService.Dispose();
                }
            }
        }

        

        public void Suspend()
        {
            if(this.serviceLocator != null)
            {
                this.serviceLocator.SkyLibStarterService.Suspend();
            }
        }

        public void Resume()
        {
            if(this.serviceLocator != null)
            {
                this.serviceLocator.SkyLibStarterService.Resume();
            }
        }

        public void RootFrameUnobscured()
        {
            if(this.serviceLocator != null && this.serviceLocator.SkyLibStarterService.IsInBackgroundMode)
            {
                this.serviceLocator.SkyLibStarterService.ResumeBackgroundMode();
            }

            this.navigationService.IsScreenLocked = false;
            this.IsScreenLocked = false;
            if (this.OnRootFrameUnobscured != null)
			{
                this.OnRootFrameUnobscured(this, new EventArgs());
            }

            if (this.pendingCallerIds.Count != 0)
            {
                this.OnIncomingCallAction(this.conversationOid, this.isDialog, this.pendingCallerIds);
            }
        }

        public void RootFrameObscured()
        {
            if(this.serviceLocator != null)
            {
                this.serviceLocator.SkyLibStarterService.GotoBackgroundMode();
            }

            this.navigationService.IsScreenLocked = true;
            this.IsScreenLocked = true;
            if (this.OnRootFrameObscured != null)
            {
                this.OnRootFrameObscured(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets the NavigationService.
        /// </summary>
        /// <value>The NavigationService.</value>
        public INavigationService NavigationService
        {
            get
            {
                return this.navigationService;
            }
        }

        /// <summary>
        /// Gets the MessageBoxService.
        /// </summary>
        /// <value>The MessageBoxService.</value>
        public IMessageBoxService MessageBoxService
        {
            get
            {
                return this.messageBoxService;
            }
        }

        /// <summary>
        /// Gets the LoginService.
        /// </summary>
        public ILoginService LoginService
        {
            get
            {
                return this.serviceLocator.LoginService;
            }
        }

        /// <summary>
        /// Gets the EventAggregator.
        /// </summary>
        /// <value>The EventAggregator.</value>
        public IEventAggregator EventAggregator
        {
            get
            {
                return this.eventAggregator;
            }
        }

        /// <summary>
        /// Gets the CallViewModelFactory.
        /// </summary>
        /// <value>The CallViewModel.</value>
        public ICallViewModelFactory CallViewModelFactory
        {
            get
            {
                return this.callViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the ConversationViewModelFactory.
        /// </summary>
        /// <value>The ConversationViewModelFactory.</value>
        public IConversationViewModelFactory ConversationViewModelFactory
        {
            get
            {
                return this.conversationViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the Chat message vibration service.
        /// </summary>
        /// <value>The ChatMessageVibrationService.</value>
        public IChatMessageVibrationService ChatMessageVibrationService
        {
            get
            {
                return this.chatMessageVibrationService.Value;                
            }
        }

        /// <summary>
        /// Gets the design-time data for a ConversationViewModel.
        /// </summary>
        /// <value>The DesignTimeConversationViewModel.</value>
        public ConversationViewModel DesignTimeConversationViewModel
        {
            get
            {                
                return null;
            }
        }

        /// <summary>
        /// Gets the ConversationMessagesViewModelFactory.
        /// </summary>
        /// <value>The ConversationMessagesViewModel.</value>
        public IConversationMessagesViewModelFactory ConversationMessagesViewModelFactory
        {
            get
            {
                return this.conversationMessagesViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the SetTopicViewModel.
        /// </summary>
        /// <value>The setTopicViewModelFactory.</value>
        public ISetTopicViewModelFactory SetTopicViewModelFactory
        {
            get
            {
                return this.setTopicViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the GroupConversationViewModelFactory.
        /// </summary>
        /// <value>The ConversationViewModel.</value>
        public IGroupConversationViewModelFactory GroupConversationViewModelFactory
        {
            get
            {
                return this.groupConversationViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the unread conversation count view model.
        /// </summary>
        /// <value>The unreadConversationCountViewModel.</value>
        public UnreadConversationCountViewModel UnreadConversationCountViewModel
        {
            get
            {
                return this.unreadConversationCountViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the GroupConversationMessagesViewModelFactory.
        /// </summary>
        /// <value>The GroupConversationMessagesViewModelFactory.</value>
        public IGroupConversationMessagesViewModelFactory GroupConversationMessagesViewModelFactory
        {
            get
            {
                return this.groupConversationMessagesViewModelFactory.Value;
            }
        }
        
        /// <summary>
        /// Gets the TextMessageViewModelFactory.
        /// </summary>
        /// <value>The textMessageViewModelFactory.</value>
        public ITextMessageViewModelFactory TextMessageViewModelFactory
        {
            get
            {
                return this.textMessageViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the MessagesListItemViewModelFactory.
        /// </summary>
        /// <value>The messagesListItemViewModelFactory.</value>
        public IMessagesListItemViewModelFactory MessagesListItemViewModelFactory
        {
            get
            {
                return this.messagesListItemViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the MessagesListViewModelFactory.
        /// </summary>
        /// <value>The MessagesListViewModelFactory.</value>
        public MessagesListViewModel MessagesListViewModel
        {
            get
            {
                return this.messagesListViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the ParticipantViewModelFactory.
        /// </summary>
        /// <value>The participantViewModelFactory.</value>
        public IParticipantViewModelFactory ParticipantViewModelFactory
        {
            get
            {
                return this.participantViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the ContactSelectionItemViewModelFactory.
        /// </summary>
        /// <value>The contactSelectionItemViewModelFactory.</value>
        public ContactSelectionItemViewModelFactory ContactSelectionItemViewModelFactory
        {
            get
            {
                return this.contactSelectionItemViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the ContactSelectionViewModelFactory.
        /// </summary>
        /// <value>The contactSelectionViewModelFactory.</value>
        public ContactSelectionViewModelFactory ContactSelectionViewModelFactory
        {
            get
            {
                return this.contactSelectionViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the ContactsListItemViewModelFactory.
        /// </summary>
        /// <value>The contactsListItemViewModelFactory.</value>
        public ContactsListItemViewModelFactory ContactsListItemViewModelFactory
        {
            get
            {
                return this.contactsListItemViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the NativeContactsListItemViewModelFactory.
        /// </summary>
        /// <value>The contactsListItemViewModelFactory.</value>
        public ContactsListItemViewModelFactory NativeContactsListItemViewModelFactory
        {
            get
            {
                return this.nativeContactsListItemViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the CyvotraOutContactViewModelFactory.
        /// </summary>
        /// <value>The cyvotraOutContactViewModelFactory.</value>
        public CyvotraOutContactViewModelFactory CyvotraOutContactViewModelFactory
        {
            get
            {
                return this.cyvotraOutContactViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the ContactsViewModel.
        /// </summary>
        /// <value>The ContactsViewModel.</value>
        public ContactsViewModel ContactsViewModel
        {
            get
            {
                return this.contactsViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the ProfileViewModelFactory.
        /// </summary>
        /// <value>The ProfileViewModelFactory.</value>
        public IProfileViewModelFactory ProfileViewModelFactory
        {
            get
            {
                return this.profileViewModelFactory.Value;
            }
        }
        
        /// <summary>
        /// Gets the LoginViewModel.
        /// </summary>
        /// <value>The LoginViewModel.</value>
        public LoginViewModel LoginViewModel
        {
            get
            {
                return this.loginViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the LogoutViewModel.
        /// </summary>
        /// <value>The LogoutViewModel.</value>
        public LogoutViewModel LogoutViewModel
        {
            get
            {
                return this.logoutViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the SplashViewModel.
        /// </summary>
        /// <value>The SplashViewModel.</value>
        public SplashViewModel SplashViewModel
        {
            get
            {
                return this.splashViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the BlockedUsersViewModel.
        /// </summary>
        /// <value>The BlockedUsersViewModel.</value>
        public BlockedContactsViewModel BlockedUsersViewModel
        {
            get
            {
                return this.blockedUsersViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the CountryFlagViewModelFactory.
        /// </summary>
        /// <value>The Country Flag ViewModel.</value>
        public CountryFlagViewModelFactory CountryFlagViewModelFactory
        {
            get
            {
                return this.countryFlagViewModelFactory.Value;
            }
        }

        /// <summary>
        /// Gets the Home page ViewModel.
        /// </summary>
        /// <value>The Home page ViewModel.</value>
        public HomePageViewModel HomePageViewModel
        {
            get
            {
                return this.homePageViewModel.Value;
            }
        }

        public ToastControlViewModel ToastControlViewModel
        {
            get
            {
                return this.toastControlViewModel.Value;
            }
        }



        /// <summary>
        /// Gets the Account ViewModel.
        /// </summary>
        /// <value> Account ViewModel.</value>
        public AccountViewModel AccountViewModel
        {
            get
            {
                return this.accountViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the Settings Viewmodel.
        /// </summary>
        /// <value>The Settings Viewmodel.</value>
        public SettingsViewModel SettingsViewModel
        {
            get
            {
                return this.settingsViewModel.Value;
            }
        }

        /// <summary>
        /// Gets the SearchDirectoryViewModel
        /// </summary>
        /// <value>The SearchDirectoryViewModel.</value>
        public SearchDirectoryViewModel SearchDirectoryViewModel
        {
            get
            {
                return this.searchDirectoryViewModel.Value;
            }
        }

        public ComSkyLib.Contact.TYPE GetContactType(string identity)
        {
            return this.serviceLocator.SkyLibService.GetContactType(identity);
        }

        

        private void Initialize()
        {
            this.InitializeServiceLocator();
            this.InitializeViewModels();
            this.LoadCyvotraInitialDataAsync();

            if (Microsoft.Devices.Environment.DeviceType == DeviceType.Device)
            {
                this.InitializeCallHandlers();
                this.SetLogoutCompletedAction();
                this.SetLogoutCompletingAction();
                this.SetServerSideLogoutAction();
            }
        }

        private void ClearAllDataForLogout()
        {
            this.DisposeViewModels();
            this.InitializeLogoutContext();
            this.serviceLocator.Dispose();
            this.serviceLocator = null;
        }

        private void InitializeLogoutContext()
        {
            this.logoutContext = this.serviceLocator.ReleaseLogoutContext();
            this.skyLibProvider = this.serviceLocator.ReleaseSkyLibProvider();
        }

        private void InitializeAllDataAfterLogout()
        {
            if (this.logoutContext == null)
            {
                // No logout of ours is pending (e.g. the engine stopping as the app closes).
                return;
            }

            this.ClearLogoutContext();
            this.ReinitializeServiceLocator();
            this.InitializeViewModels();
            this.LoadCyvotraInitialDataAsync();
            this.InitializeCallHandlers();
            this.SetLogoutCompletingAction();
            this.SetLogoutCompletedAction();
            this.SetServerSideLogoutAction();
        }

        private void ClearLogoutContext()
        {
            if (this.loginViewModel.HasValue)
            {
                IDisposable disposableLoginViewModel = this.loginViewModel.Value as IDisposable;
                if (disposableLoginViewModel != null)
                {
                    disposableLoginViewModel.Dispose();
                }
            }

            if (this.logoutViewModel.HasValue)
            {
                IDisposable disposableLogoutViewModel = this.logoutViewModel.Value as IDisposable;
                if (disposableLogoutViewModel != null)
                {
                    disposableLogoutViewModel.Dispose();
                }
            }

            IDisposable disposableLoginService = this.logoutContext.LoginService as IDisposable;
            if (disposableLoginService != null)
            {
                disposableLoginService.Dispose();
            }

            IDisposable disposableAccountFacade = this.logoutContext.AccountFacade as IDisposable;
            if (disposableAccountFacade != null)
            {
                disposableAccountFacade.Dispose();
            }

            IDisposable disposableSoundPlayBackService = this.logoutContext.SoundPlayBackService as IDisposable;
            if (disposableSoundPlayBackService != null)
            {
                disposableSoundPlayBackService.Dispose();
            }

            IDisposable disposableSkyLibAudioFacade = this.logoutContext.SkyLibAudioFacade as IDisposable;
            if (disposableSkyLibAudioFacade != null)
            {
                disposableSkyLibAudioFacade.Dispose();
            }

            this.logoutContext = null;
        }

        private void LoadCyvotraInitialDataAsync()
        {
            VerifyInvariant.IsNotNull(this.serviceLocator, "ViewModelLocator.LoadCyvotraInitialDataAsync(), serviceLocator is null");
            VerifyInvariant.IsNotNull(this.serviceLocator.EarlyTasks, "ViewModelLocator.LoadCyvotraInitialDataAsync(), serviceLocator.EarlyTasks is null");
            this.serviceLocator.EarlyTasks.StartAsyncLoad();            
        }

        private void InitializeCallHandlers()
        {
            VerifyInvariant.IsNotNull(this.serviceLocator, "ViewModelLocator.InitializeCallHandlers(), serviceLocator is null");
            VerifyInvariant.IsNotNull(this.serviceLocator.CallService, "ViewModelLocator.InitializeCallHandlers(), serviceLocator.CallService is null");

            this.serviceLocator.CallService.SetIncomingCallNotificationAction(this.OnIncomingCallAction);
            this.serviceLocator.CallService.SetCallHungUpNotificationAction(this.OnCallHungUpAction);
            this.serviceLocator.MessagesService.SetIncomingCallNotificationAction(this.OnIncomingConferenceCallAction);
        }

        private void SetLogoutCompletedAction()
        {
            VerifyInvariant.IsNotNull(this.serviceLocator, "ViewModelLocator.SetLogoutCompletedAction(), serviceLocator is null");
            VerifyInvariant.IsNotNull(this.serviceLocator.LoginService, "ViewModelLocator.SetLogoutCompletedAction(), serviceLocator.LoginService is null");
            this.serviceLocator.LoginService.ObserveExclusiveLogoutCompletedAction(this.InitializeAllDataAfterLogout);
        }

        private void SetLogoutCompletingAction()
        {
            this.serviceLocator.LoginService.ObserveExclusiveLogoutCompletingAction(this.ClearAllDataForLogout);
        }

        private void SetServerSideLogoutAction()
        {
            this.serviceLocator.LoginService.SetServerSideLogoutHandlerAction(this.HandleServerSideLogout);
        }

        private void HandleServerSideLogout()
        {
            this.ClearAllDataForLogout();
            this.InitializeAllDataAfterLogout();

            try
            {
                NavigationHelper.Navigate(LocationStrings.VIEW_LOGIN);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void DisposeViewModels()
        {
            this.disposables.Dispose();
            this.disposables = new CompositeDisposable();
        }

        /// <summary>
        /// Initialize ServiceLocator class
        /// </summary>
        private void InitializeServiceLocator()
        {
            bool isDevice = DeviceType.Emulator != Microsoft.Devices.Environment.DeviceType;
            if (isDevice)
            {
                this.serviceLocator = new ServiceLocator();
            }
            else
            {
                this.serviceLocator = new ServiceLocatorStub();
            }
        }

        private void OnIncomingConferenceCallAction(uint conversationOid)
        {
            //Check whether there is incomming conference call and Play teh ringtone accordingly.
            this.serviceLocator.CallService.CheckAndTriggerIncommingConferenceCall(conversationOid);
        }

      

        private Microsoft.Phone.Controls.PhoneApplicationFrame RootFrame
        {
            get { return System.Windows.Application.Current.RootVisual as Microsoft.Phone.Controls.PhoneApplicationFrame; }
        }

        private void OnIncomingCallAction(uint conversationOid, bool isDialog, List<string> identities)
        {
            DispatcherHelper.BeginInvoke(() =>
            {  
                PauseMediaPlayer();
                pendingCallerIds = identities;
                this.conversationOid = conversationOid;
                this.isDialog = isDialog;

                if (isDialog)
                {
                    this.HandleOneToOneCall(conversationOid);
                }
                else
                {
                    this.HandleConferenceCall(conversationOid);
                }
            });
        }

        private void HandleConferenceCall(uint conversationOid)
        {
            var rootFrame = System.Windows.Application.Current.RootVisual as Microsoft.Phone.Controls.PhoneApplicationFrame;
            var rootFramePage = rootFrame.Content as ConversationPage;
            //Is the User on his Chat Page for the contact the call came from.
            if (IsConversationPageWithContactId(rootFramePage, this.serviceLocator.CallService.GetGroupCallCreator(conversationOid)))
            {
                if (rootFramePage != null)
                {
                    rootFramePage.TriggerIncomingConferenceCall(conversationOid);
                }
            }
            else
            {
                if (!this.navigationService.IsScreenLocked)
                {
                    this.navigationService.Navigate(LocationStrings.VIEW_CONVERSATION, new Dictionary<string, string> { { LocationStrings.PARAMETER_OID, conversationOid.ToString() }, { LocationStrings.PARAMETER_CALL, LocationStrings.PARAMETER_CONFERENCE_CALL } });

                    this.ClearCallDetails();
                }
                else
                {
                    this.PlayIncomingCallSound(conversationOid);
                }
            }
        }

        private void HandleOneToOneCall(uint conversationOid)
        {
            var rootFrame = System.Windows.Application.Current.RootVisual as Microsoft.Phone.Controls.PhoneApplicationFrame;
            var rootFramePage = rootFrame.Content as ConversationPage;

            //Is the User on his Chat Page for the contact the call came from.
            if (IsConversationPageWithContactId(rootFramePage, this.pendingCallerIds[0]))
            {
                if (rootFramePage != null)
                {
                    rootFramePage.TriggerIncomingCall();
                }
            }
            else
            {
                if (!this.navigationService.IsScreenLocked)
                {
                    this.navigationService.Navigate(LocationStrings.VIEW_CONVERSATION, new Dictionary<string, string> { { LocationStrings.PARAMETER_OID, conversationOid.ToString() }, { LocationStrings.PARAMETER_CALL, LocationStrings.PARAMETER_INCOMING_CALL } });

                    this.ClearCallDetails();
                }
                else
                {
                    this.PlayIncomingCallSound(conversationOid);
                }
            }
        }

        private void PlayIncomingCallSound(uint conversationOid)
        {
            this.isSpeakerSelected = this.serviceLocator.SkyLibService.IsSpeakerSelected;
            this.serviceLocator.SkyLibService.SelectSpeaker();
            this.playSoundDisposable = this.serviceLocator.SoundPlaybackService.PlaySoundFromFileInLoop(conversationOid, StringResourceHelper.NormalizeStringResource(LocationStrings.SOUND_INCOMING_CALL));
        }

        private void StopIncomingCallSound()
        {
            if (this.playSoundDisposable != null)
            {
                this.playSoundDisposable.Dispose();
                if (!this.isSpeakerSelected)
                {
                    this.serviceLocator.SkyLibService.SelectHandset();
                }
            }
        }

        private bool IsConversationPageWithContactId(ConversationPage conversationPage, string contactId)
        {
            return conversationPage != null && conversationPage.ContactId == contactId;
        }

        private static void PauseMediaPlayer()
        {
            MediaPlayer.Pause();
            FrameworkDispatcher.Update();
        }

        private void OnCallHungUpAction()
        {
            VerifyInvariant.IsNotNull(this.pendingCallerIds, "ViewModelLocator.OnCallHungUpAction() - pendingCallerIds is null");
            DispatcherHelper.InvokeOnUiThread(this.ClearCallDetails);

            this.StopIncomingCallSound();
        }

        private void ClearCallDetails()
        {
            this.conversationOid = 0;
            this.isDialog = false;
            this.pendingCallerIds.Clear();
        }

        private void ReinitializeServiceLocator()
        {
            bool isDevice = DeviceType.Emulator != Microsoft.Devices.Environment.DeviceType;
            if (isDevice)
            {
                this.serviceLocator = new ServiceLocator(this.skyLibProvider);
            }
            else
            {
                this.serviceLocator = new ServiceLocatorStub(this.skyLibProvider);
            }
            this.skyLibProvider = null;
        }

        private IChatMessageVibrationService InitializeChatMessageVibrationService()
        {
            return new ChatMessageVibrationService(this.serviceLocator.MessagesService, this.serviceLocator.CallService, this.effectService);
        }

        private static SettingsViewModel InitializeSettingsViewModel()
        {
            return new SettingsViewModel();
        }

      
        private static IStateManagerFactory InitializeConversationStateManagerFactory()
        {
            return new ConversationStateManagerFactory();
        }

        private ICallViewModelFactory InitializeCallViewModelFactory()
        {
            return new CallViewModelFactory(this.serviceLocator.CallService, this.serviceLocator.AccountService, this.serviceLocator.SkyLibService, this.serviceLocator.SoundPlaybackService, this.serviceLocator.VideoCallControllerService, this.serviceLocator.NativeContactsService, this.serviceLocator.ContactsService, this.eventAggregator, this.messageBoxService, this.navigationService, this.dispatcherService, this.phoneApplicationService, this.ChatMessageVibrationService);
        }

        private IConversationMessagesViewModelFactory InitializeConversationMessageViewModelFactory()
        {
            return new ConversationMessagesViewModelFactory(this.serviceLocator.AccountService, this.serviceLocator.MessagesService, this.serviceLocator.NativeContactsService, this.serviceLocator.ContactsService, this.textMessageViewModelFactory.Value, this.conversationStateManagerFactory.Value);
        }

        private IConversationFactory InitializeConversationFactory()
        {
            return new ConversationFactory(this.eventAggregator, this.serviceLocator.AlertService ,this.serviceLocator.NativeContactsService, this.serviceLocator.ContactsService, this.messageBoxService, this.navigationService, this.conversationMessagesViewModelFactory.Value,this.profileViewModelFactory.Value, this.conversationStateManagerFactory.Value, messagesListViewModel.Value);
        }

        private IConversationViewModelFactory InitializeConversationViewModelFactory()
        {
            return new ConversationViewModelFactory(this.serviceLocator.NativeContactsService, this.serviceLocator.ContactsService, this.serviceLocator.CallService, this.callViewModelFactory.Value, this.profileViewModelFactory.Value, this.eventAggregator, this.photoCameraService, this.conversationStateManagerFactory.Value, this.conversationFactory.Value, this.messageBoxService, this.navigationService);
        }

        private ISetTopicViewModelFactory InitializeSetTopicViewModelFactory()
        {
            return new Cyvotra.ViewModels.Factories.SetTopicViewModelFactory(this.serviceLocator.MessagesService);
        }

        private IGroupConversationViewModelFactory InitializeGroupConversationViewModelFactory()
        {
            return new GroupConversationViewModelFactory(this.groupConversationMessagesViewModelFactory.Value, this.serviceLocator.MessagesService, this.groupConversationParticipantsViewModelFactory.Value);
        }

        private IGroupConversationParticipantsViewModelFactory InitializeGroupConversationParticipantsViewModelFactory()
        {
            return new GroupConversationParticipantsViewModelFactory(this.serviceLocator.MessagesService, this.serviceLocator.ContactsService, this.participantViewModelFactory.Value);
        }

        private CyvotraOutContactViewModelFactory InitializeCyvotraOutContactViewModelFactory()
        {
            return new Cyvotra.ViewModels.Factories.CyvotraOutContactViewModelFactory(this.serviceLocator.ContactsService, this.serviceLocator.AccountService);
        }

        private UnreadConversationCountViewModel InitializeUnreadConversationCountViewModel()
        {
            return new UnreadConversationCountViewModel(this.serviceLocator.MessagesService);
        }

        private IGroupConversationMessagesViewModelFactory InitializeGroupConversationMessageViewModelFactory()
        {
            return new GroupConversationMessagesViewModelFactory(this.serviceLocator.AccountService, this.serviceLocator.MessagesService, this.serviceLocator.ContactsService, this.textMessageViewModelFactory.Value, this.conversationStateManagerFactory.Value);
        }

        private static ITextMessageViewModelFactory InitializeTextMessageViewModelFactory()
        {
            return new TextMessageViewModelFactory();
        }

        private IMessagesListItemViewModelFactory InitializeMessagesListItemViewModelFactory()
        {
            return new MessagesListItemViewModelFactory(this.serviceLocator.MessagesService, this.textMessageViewModelFactory.Value);
        }

        private MessagesListViewModel InitializeMessagesListViewModel()
        {
            return new MessagesListViewModel(this.serviceLocator.MessagesService, this.messagesListItemViewModelFactory.Value, this.serviceLocator.AlertService , this.serviceLocator.ContactsService);
        }

        private static IParticipantViewModelFactory InitializeParticipantViewModelFactory()
        {
            return new ParticipantViewModelFactory();
        }

        private Cyvotra.ViewModels.Factories.ContactSelectionItemViewModelFactory InitializeSelectionItemViewModelFactory()
        {
            return new Cyvotra.ViewModels.Factories.ContactSelectionItemViewModelFactory(this.serviceLocator.ContactsService, this.navigationService);
        }

        private Cyvotra.ViewModels.Factories.ContactSelectionViewModelFactory InitializeSelectionViewModelFactory()
        {
            return new Cyvotra.ViewModels.Factories.ContactSelectionViewModelFactory(this.serviceLocator.ContactsService, this.contactSelectionItemViewModelFactory.Value);
        }

        private Cyvotra.ViewModels.Factories.ContactsListItemViewModelFactory InitializeContactsListItemViewModelFactory()
        {
            return new Cyvotra.ViewModels.Factories.ContactsListItemViewModelFactory(this.serviceLocator.ContactsService, this.navigationService);
        }

        private Cyvotra.ViewModels.Factories.ContactsListItemViewModelFactory InitializeNativeContactsListItemViewModelFactory()
        {
            return new Cyvotra.ViewModels.Factories.ContactsListItemViewModelFactory(this.serviceLocator.NativeContactsService, this.navigationService);
        }

        private ContactsViewModel InitializeContactsViewModel()
        {
            return new ContactsViewModel(this.serviceLocator.ContactsService, this.serviceLocator.NativeContactsService, this.contactsListItemViewModelFactory.Value,this.nativeContactsListItemViewModelFactory.Value,this.serviceLocator.AccountService);
        }

        private IProfileViewModelFactory InitializeProfileViewModelFactory()
        {
            return new ProfileViewModelFactory(this.serviceLocator.ContactsService, this.serviceLocator.NativeContactsService);
        }

        private LoginViewModel InitializeLoginViewModel()
        {
            return new LoginViewModel(this.serviceLocator.LoginService);
        }

        private LogoutViewModel InitializeLogoutViewModel()
        {
            return new LogoutViewModel(this.serviceLocator.LoginService);
        }

        private SplashViewModel InitializeSplashViewModel()
        {
            return new SplashViewModel(this.serviceLocator.LoginService);
        }

        private BlockedContactsViewModel InitializeBlockedUsersViewModel()
        {
            return new BlockedContactsViewModel(this.serviceLocator.ContactsService, this.navigationService);
        }

        private CountryFlagViewModelFactory InitializeCountryFlagViewModelFactory()
        {
            return new CountryFlagViewModelFactory(this.serviceLocator.AccountService);
        }

        private HomePageViewModel InitializeHomePageViewModel()
        {
            return new HomePageViewModel(this.serviceLocator.AccountService, this.serviceLocator.CallService, this.serviceLocator.SkyLibService, this.serviceLocator.ContactsService);
        }

        private ToastControlViewModel InitializeToastControlViewModel()
        {
            return new ToastControlViewModel(this.serviceLocator.AccountService);
        }

       

        private AccountViewModel InitializeAccountViewModel()
        {
            return new AccountViewModel(this.serviceLocator.AccountService,this.serviceLocator.ContactsService);
        }

        private SearchDirectoryViewModel InitializeSearchDirectoryViewModel()
        {
            return new SearchDirectoryViewModel(this.serviceLocator.SearchService, this.serviceLocator.AccountService, this.contactsListItemViewModelFactory.Value);
        }
    }
}
