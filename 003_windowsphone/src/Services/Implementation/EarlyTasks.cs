/*
 * Starts startup data loading in two stages: native contacts start loading immediately, while
 * contacts and conversations wait until login completes. The login subscription is kept in a
 * composite disposable so that disposing this object drops it, and the dispose guard decides
 * whether disposal proceeds.
 */
using System;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public sealed class EarlyTasks : IAsyncLoadStarter, IDisposable
    {
        readonly ILoginService loginService;
        readonly IAsyncLoadStarter contactsLoader;
        readonly IAsyncLoadStarter nativeContactsLoader;
        readonly IAsyncLoadStarter conversationsLoader;
        readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("EarlyTasks");
        readonly CompositeDisposable disposables = new CompositeDisposable();
        readonly OneTimeAction startAsyncLoad = new OneTimeAction();

        public EarlyTasks(ILoginService loginService, IAsyncLoadStarter contactsLoader,
            IAsyncLoadStarter nativeContactsLoader, IAsyncLoadStarter conversationsLoader)
        {
            VerifyArgument.IsNotNull(loginService, "loginService");
            VerifyArgument.IsNotNull(contactsLoader, "contactsLoadStarter");
            VerifyArgument.IsNotNull(nativeContactsLoader, "nativeContactsLoader");
            VerifyArgument.IsNotNull(conversationsLoader, "conversationsLoadStarter");

            this.loginService = loginService;
            this.contactsLoader = contactsLoader;
            this.nativeContactsLoader = nativeContactsLoader;
            this.conversationsLoader = conversationsLoader;
        }

        public void StartAsyncLoad()
        {
            // The loader calls and the login subscription are all made inside the OneTimeAction
            // field's ExecuteOnce.
            startAsyncLoad.ExecuteOnce(() =>
                {
                    nativeContactsLoader.StartAsyncLoad();

                    // The callback given to ObserveLoginCompletion starts the contacts loader
                    // before the conversations loader; the returned subscription is stored so
                    // Dispose can end it.
                    disposables.Add(loginService.ObserveLoginCompletion(() =>
                        {
                            contactsLoader.StartAsyncLoad();
                            conversationsLoader.StartAsyncLoad();
                        }));
                });
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The composite is disposed only when the guard's CanDispose is true; otherwise
            // Dispose does nothing.
            if (disposeGuard.CanDispose)
            {
                disposables.Dispose();
            }
        }
    }
}
