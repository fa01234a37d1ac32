/*
 * Creates a single SkyLib service, exposes it under two interfaces and disposes it together with
 * the provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Services;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public sealed class SkyLibProvider : ISkyLibProvider
    {
        public ISkyLibService SkyLibService
        {
            get
            {
                return this.skyLibService;
            }
        }

        public ISkyLibStarterService SkyLibStarterService
        {
            get
            {
                // Returns the same object as SkyLibService, cast to the starter interface. This
                // relies on the created SkyLibService also implementing that interface; otherwise
                // the cast throws InvalidCastException.
                return (ISkyLibStarterService)this.skyLibService;
            }
        }

        private readonly ISkyLibService skyLibService;
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("SkyLibProvider");
        private readonly CompositeDisposable disposables = new CompositeDisposable();

        public SkyLibProvider()
        {
            this.skyLibService = new SkyLibService();
            // Registered so that Dispose releases the service; the cast requires the service to be
            // IDisposable.
            this.disposables.Add((IDisposable)this.skyLibService);
        }

        public void Dispose()
        {
            if (this.disposeGuard.CanDispose)
            {
                this.disposables.Dispose();
            }
        }
    }
}
