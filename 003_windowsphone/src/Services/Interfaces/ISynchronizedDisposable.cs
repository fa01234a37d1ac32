/*
 * A disposable object that also exposes a lock object and whether it has been disposed.
 */
using System;

namespace Cyvotra.Services.Interfaces
{
    public interface ISynchronizedDisposable : IDisposable
    {
        object SyncRoot { get; }
        bool IsDisposed { get; }
    }
}
