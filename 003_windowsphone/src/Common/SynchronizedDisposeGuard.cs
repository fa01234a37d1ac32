using System;
using System.Threading;

namespace Cyvotra.Common
{
    /// <summary>
    /// A thread-safe <see cref="IDisposeGuard"/>: of all the threads that ask, only the first may dispose.
    /// </summary>
    public sealed class SynchronizedDisposeGuard : IDisposeGuard
    {
        private readonly string name;
        private int disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizedDisposeGuard"/> class.
        /// </summary>
        /// <param name="name">Name of the guarded object, used in the <see cref="ObjectDisposedException"/>.</param>
        public SynchronizedDisposeGuard(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets a value indicating whether the object may be disposed now; true only the first time it is asked.
        /// </summary>
        public bool CanDispose
        {
            // Reading this property marks the object as disposed. From then on ThrowIfDisposed
            // throws, even while the dispose is still running.
            get { return Interlocked.Exchange(ref this.disposed, 1) == 0; }
        }

        /// <summary>
        /// Throws an <see cref="ObjectDisposedException"/> if the object has been disposed.
        /// </summary>
        public void ThrowIfDisposed()
        {
            // Volatile.Read sees a mark made by Interlocked.Exchange on another thread.
            if (Volatile.Read(ref this.disposed) != 0)
            {
                throw new ObjectDisposedException(this.name);
            }
        }
    }
}
