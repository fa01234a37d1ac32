using System;
using Cyvotra.Common;
using Cyvotra.Model;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services
{
    /// <summary>
    /// The locator is IDisposable, so whoever creates it is responsible for disposing it.
    /// </summary>
    public interface IServiceLocator : IDisposable
    {
        ISkyLibService SkyLibService { get; }

        ISkyLibStarterService SkyLibStarterService { get; }

        ISkyLibProvider ReleaseSkyLibProvider();

        LogoutContext ReleaseLogoutContext();

        IContactsService ContactsService { get; }

        IAccountService AccountService { get; }

        ILoginService LoginService { get; }

        IMessagesService MessagesService { get; }

        /// <summary>
        /// This is a second IContactsService, separate from ContactsService, so callers must pick
        /// the one they mean.
        /// </summary>
        IContactsService NativeContactsService { get; }

        ICallService CallService { get; }

        /// <summary>
        /// Since early tasks can run in a reasonable time on application startup,
        /// they are scheduled using this completely async class.
        /// Servies that needub some early loading or preparation task, should add some tasks to this instance.
        /// </summary>
        IAsyncLoadStarter EarlyTasks { get; }

        ISearchService SearchService { get; }

        IAlertService AlertService { get; }

        ISoundPlaybackService SoundPlaybackService { get; }

        IVideoCallControllerService VideoCallControllerService { get; }
    }
}
