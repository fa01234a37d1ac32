/*
 * Offers the same IServiceLocator surface backed by stub services, each built on first use through
 * Lazy and reused after that. Only two members come from non-stub sources: native contacts, which
 * use a real NativeContactsService outside the designer, and the SkyLib starter service, which
 * comes from the provider passed in. Dispose and ReleaseSkyLibProvider treat that provider as
 * ServiceLocator does. ReleaseLogoutContext is not supported, and the search and video properties
 * return null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Model;
using Cyvotra.Services.Implementation;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Stubs;

namespace Cyvotra.Services
{
    public sealed class ServiceLocatorStub : IServiceLocator
    {
        /// <summary>
        /// Each Lazy runs its factory once, on the first Value read, and returns that same instance
        /// afterwards.
        /// </summary>
        private readonly Lazy<IAccountService> accountService;
        private readonly Lazy<IAlertService> alertService;
        private readonly Lazy<ILoginService> loginService;
        private readonly Lazy<IMessagesService> messagesService;
        private readonly Lazy<IContactsService> contactsService;
        private readonly Lazy<IContactsService> nativeContactsService;
        private readonly Lazy<ICallService> callService;
        private readonly Lazy<IAsyncLoadStarter> earlyTasks;
        private readonly Lazy<ISkyLibService> skyLibService;
        private readonly Lazy<ISoundPlaybackService> skyLibSoundPlaybackService;
        /// <summary>
        /// Null when built with the default constructor or after release; only the second
        /// constructor sets it.
        /// </summary>
        private ISkyLibProvider skyLibProvider;
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// Only records factories. No service object exists until its property is first read,
        /// except the call service.
        /// </summary>
        public ServiceLocatorStub()
        {
            this.accountService = new Lazy<IAccountService>(() => new AccountServiceStub());
            this.alertService = new Lazy<IAlertService>(() => new AlertServiceStub());
            this.loginService = new Lazy<ILoginService>(() => new LoginServiceStub());
            this.messagesService = new Lazy<IMessagesService>(() => new MessagesServiceStub());
            this.contactsService = new Lazy<IContactsService>(() => new ContactsServiceStub());
            // The call service stub is created now and captured, so the Lazy simply returns this
            // one instance.
            var service = new CallServiceStub();
            this.callService = new Lazy<ICallService>(() => service);
            // In the designer, the native contacts property shares the contacts Lazy and returns
            // the same stub. At run time it gets a real NativeContactsService.
            this.nativeContactsService = DesignerProperties.IsInDesignTool ? this.contactsService : new Lazy<IContactsService>(() => new NativeContactsService());
            this.earlyTasks = new Lazy<IAsyncLoadStarter>(() => new EarlyTasksStub());
            this.skyLibService = new Lazy<ISkyLibService>(() => new SkyLibServiceStub());
            this.skyLibSoundPlaybackService = new Lazy<ISoundPlaybackService>(() => new SkyLibSoundPlaybackServiceStub());
        }

        /// <summary>
        /// Same setup as the default constructor, and it also keeps the provider for Dispose,
        /// ReleaseSkyLibProvider and SkyLibStarterService. Null is accepted here, and
        /// ReleaseSkyLibProvider then throws.
        /// </summary>
        public ServiceLocatorStub(ISkyLibProvider skyLibProvider)
        {
            this.skyLibProvider = skyLibProvider;
            this.accountService = new Lazy<IAccountService>(() => new AccountServiceStub());
            this.alertService = new Lazy<IAlertService>(() => new AlertServiceStub());
            this.loginService = new Lazy<ILoginService>(() => new LoginServiceStub());
            this.messagesService = new Lazy<IMessagesService>(() => new MessagesServiceStub());
            this.contactsService = new Lazy<IContactsService>(() => new ContactsServiceStub());
            var service = new CallServiceStub();
            this.callService = new Lazy<ICallService>(() => service);
            this.nativeContactsService = DesignerProperties.IsInDesignTool ? this.contactsService : new Lazy<IContactsService>(() => new NativeContactsService());
            this.earlyTasks = new Lazy<IAsyncLoadStarter>(() => new EarlyTasksStub());
            this.skyLibService = new Lazy<ISkyLibService>(() => new SkyLibServiceStub());
            this.skyLibSoundPlaybackService = new Lazy<ISoundPlaybackService>(() => new SkyLibSoundPlaybackServiceStub());
        }

        /// <summary>
        /// Disposes the provider only if it is still held, then disposes the disposables
        /// collection.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "skyLibProvider", Justification = "skyLibProvider is disposed in Dispose unless released")]
        public void Dispose()
        {
            if (this.skyLibProvider != null)
            {
                this.skyLibProvider.Dispose();
                this.skyLibProvider = null;
            }

            this.disposables.Dispose();
        }

        /// <summary>
        /// Always throws NotSupportedException; this locator has no logout objects to hand out.
        /// </summary>
        public LogoutContext ReleaseLogoutContext()
        {
            throw new NotSupportedException("Function not implemented");
        }

        /// <summary>
        /// Same transfer as in ServiceLocator: the caller gets the provider, and Dispose will not
        /// touch it afterwards.
        /// </summary>
        public ISkyLibProvider ReleaseSkyLibProvider()
        {
            if (this.skyLibProvider == null)
            {
                throw new InvalidOperationException("The SkyLibProvider has been released.");
            }

            var sklp = this.skyLibProvider;
            this.skyLibProvider = null;
            return sklp;
        }

        /// <summary>
        /// Comes from the lazily built SkyLibServiceStub, not from the provider.
        /// </summary>
        public ISkyLibService SkyLibService
        {
            get
            {
                return this.skyLibService.Value;
            }
        }

        /// <summary>
        /// Reads through the stored provider, unlike SkyLibService, which uses the stub.
        /// </summary>
        public ISkyLibStarterService SkyLibStarterService
        {
            get
            {
                return this.skyLibProvider.SkyLibStarterService;
            }
        }

        public IAccountService AccountService
        {
            get
            {
                return this.accountService.Value;
            }
        }

        public ILoginService LoginService
        {
            get
            {
                return this.loginService.Value;
            }
        }

        public IMessagesService MessagesService
        {
            get
            {
                return this.messagesService.Value;
            }
        }

        public IContactsService ContactsService
        {
            get
            {
                return this.contactsService.Value;
            }
        }

        public IContactsService NativeContactsService
        {
            get
            {
                return this.nativeContactsService.Value;
            }
        }

        public ICallService CallService
        {
            get
            {
                return this.callService.Value;
            }
        }

        public IAsyncLoadStarter EarlyTasks
        {
            get
            {
                return this.earlyTasks.Value;
            }
        }

        /// <summary>
        /// Returns null for search, so callers must handle a missing service.
        /// </summary>
        public ISearchService SearchService
        {
            get
            {
                return null;
            }
        }

        public IAlertService AlertService
        {
            get
            {
                return this.alertService.Value;
            }
        }

        public ISoundPlaybackService SoundPlaybackService
        {
            get
            {
                return this.skyLibSoundPlaybackService.Value;
            }
        }

        /// <summary>
        /// Returns null; no video controller is built.
        /// </summary>
        public IVideoCallControllerService VideoCallControllerService
        {
            get
            {
                return null;
            }
        }
    }
}
