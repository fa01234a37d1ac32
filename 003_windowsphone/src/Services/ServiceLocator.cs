/*
 * Builds and holds every app service on top of one SkyLib provider. Either constructor stores a
 * provider, either a new one or one passed in. InitializeNonSkyLibServices then creates facades
 * over SkyLibService first and builds services from those facades second, registering most of them
 * in a CompositeDisposable. The provider and the logout group (login service, account facade,
 * sound playback, audio facade) can each be handed out through a Release method, after which this
 * locator no longer holds them. Dispose tears down the registered objects, then the provider if it
 * is still held.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Model;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Implementation;
using Cyvotra.Services.Interfaces;
using Cyvotra.Vpwp7.UI;

namespace Cyvotra.Services
{
    public sealed class ServiceLocator : IServiceLocator
    {
        /// <summary>
        /// Set by a constructor and cleared by ReleaseSkyLibProvider or Dispose. After that, the
        /// SkyLib getters throw InvalidOperationException.
        /// </summary>
        private ISkyLibProvider skyLibProvider;
        private IAccountService accountService;
        private ILoginService loginService;
        private IMessagesService messagesService;
        private IContactsService contactsService;
        private IContactsService nativeContactsService;
        private ICallService callService;
        private IAccountFacade accountFacade;
        private IContactsFacade contactsFacade;
        private IConversationRepository conversationRepository;
        private IConversationCollection conversationCollection;
        private IAsyncLoadStarter earlyTasks;
        private IAlertsFacade alertsFacade;
        private IAlertService alertService;
        private ISkyLibAudioFacade skylibAudioFacade;
        private ISoundPlaybackService soundPlaybackService;
        private ISearchService searchService;
        private IContactSearchFacade contactSearchFacade;
        private IVideoCallControllerService videoCallControllerService;
        private IProximityPowerManagementFacade proximityPowerManagementFacade;

        /// <summary>
        /// Creates and owns a new provider. The provider must be assigned before initialization,
        /// because every facade reads SkyLibService.
        /// </summary>
        public ServiceLocator()
        {
            DebugHelper.TraceEnter();
            // Throws when running inside the designer, so this locator can only be built at run
            // time.
            VerifyInvariant.IsFalse(DesignerProperties.IsInDesignTool, "This kernel is not for design purposes.");

            this.skyLibProvider = new SkyLibProvider();
            this.InitializeNonSkyLibServices();

            DebugHelper.TraceExit();
        }

        /// <summary>
        /// Takes ownership of the given provider: Dispose disposes it unless ReleaseSkyLibProvider
        /// hands it out first. A null argument is rejected before any service is built.
        /// </summary>
        public ServiceLocator(ISkyLibProvider skyLibProvider)
        {
            DebugHelper.TraceEnter();
            VerifyArgument.IsNotNull(skyLibProvider, "skyLibProvider");
            VerifyInvariant.IsFalse(DesignerProperties.IsInDesignTool, "This kernel is not for design purposes.");

            this.skyLibProvider = skyLibProvider;
            this.InitializeNonSkyLibServices();

            DebugHelper.TraceExit();
        }

        /// <summary>
        /// Both SkyLib getters throw after release instead of returning null, unlike the other
        /// service properties.
        /// </summary>
        public ISkyLibService SkyLibService
        {
            get
            {
                if (this.skyLibProvider == null)
                {
                    throw new InvalidOperationException("The SkyLibProvider has been released.");
                }

                return this.skyLibProvider.SkyLibService;
            }
        }

        public ISkyLibStarterService SkyLibStarterService
        {
            get
            {
                if (this.skyLibProvider == null)
                {
                    throw new InvalidOperationException("The SkyLibProvider has been released.");
                }

                return this.skyLibProvider.SkyLibStarterService;
            }
        }

        /// <summary>
        /// Transfers the provider to the caller and forgets it, so Dispose no longer touches it and
        /// the SkyLib getters throw afterwards. A second call throws because the field is already
        /// null.
        /// </summary>
        public ISkyLibProvider ReleaseSkyLibProvider()
        {
            DebugHelper.TraceEnter();

            if (this.skyLibProvider == null)
            {
                throw new InvalidOperationException("The SkyLibProvider has been released.");
            }

            var sklp = this.skyLibProvider;
            this.skyLibProvider = null;

            DebugHelper.TraceExit();
            return sklp;
        }

        /// <summary>
        /// Hands the four objects used at logout to a new LogoutContext. All four are checked
        /// before any is cleared, so a failed call leaves the locator unchanged. After a successful
        /// call, LoginService and SoundPlaybackService return null and a repeat call throws. None
        /// of the four was registered in disposables, so the locator's Dispose leaves them to
        /// whoever holds the context.
        /// </summary>
        public LogoutContext ReleaseLogoutContext()
        {
            DebugHelper.TraceEnter();

            if (this.loginService == null)
            {
                throw new InvalidOperationException("The LoginService has been released.");
            }

            if (this.accountFacade == null)
            {
                throw new InvalidOperationException("The AccountFacade has been released.");
            }

            if (this.soundPlaybackService == null)
            {
                throw new InvalidOperationException("The SoundPlayBackService has been released.");
            }

            if (this.skylibAudioFacade == null)
            {
                throw new InvalidOperationException("The SkyLibAudioFacade has been released.");
            }

            var loginService = this.loginService;
            this.loginService = null;

            var accFacade = this.accountFacade;
            this.accountFacade = null;
            
            var spService = this.soundPlaybackService;
            this.soundPlaybackService = null;

            var audioFacade = this.skylibAudioFacade;
            this.skylibAudioFacade = null;

            DebugHelper.TraceExit();

            return new LogoutContext(accFacade, loginService, spService, audioFacade);
        }

        public IAlertService AlertService
        {
            get
            {
                return this.alertService;
            }
        }

        public IAccountService AccountService
        {
            get
            {
                return this.accountService;
            }
        }

        public ILoginService LoginService
        {
            get
            {
                return this.loginService;
            }
        }

        public IMessagesService MessagesService
        {
            get
            {
                return this.messagesService;
            }
        }

        public IContactsService ContactsService
        {
            get
            {
                return this.contactsService;
            }
        }

        public IContactsService NativeContactsService
        {
            get
            {
                return this.nativeContactsService;
            }
        }

        public ICallService CallService
        {
            get
            {
                return this.callService;
            }
        }

        public ISearchService SearchService
        {
            get
            {
                return this.searchService;
            }
        }

        public IAsyncLoadStarter EarlyTasks
        {
            get
            {
                return this.earlyTasks;
            }
        }

        public ISoundPlaybackService SoundPlaybackService
        {
            get
            {
                return this.soundPlaybackService;
            }
        }

        public IVideoCallControllerService VideoCallControllerService
        {
            get
            {
                return this.videoCallControllerService;
            }
        }

        /// <summary>
        /// Collects the facades and services from InitializeFacades and InitializeNonSkyLibServices
        /// that are added through AddIfAllowedType.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ServiceLocator");

        /// <summary>
        /// Registered objects are disposed before the provider, so facades and services built on
        /// the SkyLib service go first. The provider is skipped if it was released.
        /// </summary>
        public void Dispose()
        {
            DebugHelper.TraceEnter();

            if (this.disposeGuard.CanDispose)
            {
                this.disposables.Dispose();

                if (this.skyLibProvider != null)
                {
                    this.skyLibProvider.Dispose();
                    this.skyLibProvider = null;
                }
            }

            DebugHelper.TraceExit();
        }

        /// <summary>
        /// Order matters here. Facades come first because every service below takes one, and the
        /// contacts, account and alert services must exist before MessagesService and CallService
        /// receive them.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a Locator class which brings together all of the services in the project")]
        private void InitializeNonSkyLibServices()
        {
            DebugHelper.TraceEnter();

            this.InitializeFacades();

            this.accountService = new AccountService(this.accountFacade);
            this.disposables.AddIfAllowedType(this.accountService);

            this.contactsService = new ContactsService(this.contactsFacade);
            this.disposables.AddIfAllowedType(this.contactsService);

            this.nativeContactsService = new NativeContactsService();
            this.disposables.AddIfAllowedType(this.nativeContactsService);

            this.alertService = new AlertService(this.alertsFacade);
            this.disposables.AddIfAllowedType(this.alertService);

            this.searchService = new SearchService(this.contactsFacade, this.contactSearchFacade);
            this.disposables.AddIfAllowedType(this.searchService);

            // The login service, the sound playback service and the account and audio facades are
            // not registered in disposables. They leave through ReleaseLogoutContext instead.
            this.loginService = new LoginService(this.accountFacade);

            this.soundPlaybackService = new SkyLibSoundPlaybackService(this.skylibAudioFacade);

            // The video controller comes from the shared VideoControllerFactory instance, not from
            // a facade built here.
            this.videoCallControllerService = new VideoCallControllerService(VideoControllerFactory.Instance.GetVideoController());

            var messageService = new MessagesService(this.contactsService, this.nativeContactsService, this.accountService, this.conversationRepository, this.conversationCollection, this.alertService);
            this.messagesService = messageService;
            this.disposables.AddIfAllowedType(messageService);

            // Reads the AccountService property, which returns the accountService field assigned
            // above.
            var callService = new CallService(
                this.conversationRepository,
                this.conversationCollection,
                this.AccountService,
                this.proximityPowerManagementFacade);

            this.callService = callService;
            this.disposables.AddIfAllowedType(callService);

            if (!DesignerProperties.IsInDesignTool)
            {
                // These casts succeed because the fields were just assigned these concrete types.
                // EarlyTasks is given the concrete classes rather than the interfaces.
                var castContactsService = (ContactsService)this.contactsService;
                var castNativeContactsService = (NativeContactsService)this.nativeContactsService;
                var castMessageService = (MessagesService)this.messagesService;
                this.earlyTasks = new EarlyTasks(this.loginService, castContactsService, castNativeContactsService, castMessageService);
                this.disposables.AddIfAllowedType(this.earlyTasks);
            }

            DebugHelper.TraceExit();
        }

        /// <summary>
        /// Each facade wraps the same SkyLibService, whose getter throws once the provider is gone,
        /// so this only works while the provider is held. The account and audio facades stay out of
        /// disposables so that ReleaseLogoutContext can hand them out.
        /// </summary>
        private void InitializeFacades()
        {
            // One ConversationsFacade instance serves as both repository and collection, so the
            // message and call services share its state.
            ConversationsFacade conversationFacade = new ConversationsFacade(this.SkyLibService);
            this.conversationRepository = conversationFacade;
            this.conversationCollection = conversationFacade;
            this.disposables.AddIfAllowedType(conversationFacade);

            this.contactSearchFacade = new ContactSearchFacade(this.SkyLibService);
            this.disposables.AddIfAllowedType(this.contactSearchFacade);

            this.contactsFacade = new ContactsFacade(this.SkyLibService);
            this.disposables.AddIfAllowedType(this.contactsFacade);

            this.alertsFacade = new AlertsFacade(this.SkyLibService);
            this.disposables.AddIfAllowedType(this.alertsFacade);

            this.proximityPowerManagementFacade = new ProximityPowerManagementFacade();
            this.disposables.AddIfAllowedType(this.proximityPowerManagementFacade);

            this.accountFacade = new AccountFacade(this.SkyLibService);
            this.skylibAudioFacade = new SkyLibAudioFacade(this.SkyLibService);
        }
    }
}
