using System;
using System.Collections.Generic;

namespace Cyvotra.Common
{
    /// <summary>
    /// Disposes by running the actions and disposing the objects that were added to it, the last added first
    /// (so a cleanup added after a start runs before the start's own cleanup). What is added after disposal is disposed at once.
    /// </summary>
    public sealed class DelegatingDisposable : IDisposable
    {
        private readonly object syncRoot = new object();
        private readonly List<Action> actions = new List<Action>();
        private bool disposed;

        /// <summary>
        /// Adds an action to run on disposal.
        /// </summary>
        /// <param name="disposeAction">The action.</param>
        public void Add(Action disposeAction)
        {
            VerifyArgument.IsNotNull(disposeAction, "disposeAction");

            lock (this.syncRoot)
            {
                if (!this.disposed)
                {
                    this.actions.Add(disposeAction);
                    return;
                }
            }

            // Already disposed: runs at once, outside the lock, so the action may call back into
            // this object without deadlocking.
            disposeAction();
        }

        /// <summary>
        /// Adds an object to dispose on disposal.
        /// </summary>
        /// <param name="disposable">The object.</param>
        public void Add(IDisposable disposable)
        {
            VerifyArgument.IsNotNull(disposable, "disposable");
            // A disposable added twice is disposed twice.
            this.Add(disposable.Dispose);
        }

        /// <summary>
        /// Runs the added actions and disposes the added objects.
        /// </summary>
        public void Dispose()
        {
            Action[] toRun;
            lock (this.syncRoot)
            {
                if (this.disposed)
                {
                    return;
                }

                // Set under the lock so a later Add runs its action at once instead of queuing it.
                this.disposed = true;
                toRun = this.actions.ToArray();
                this.actions.Clear();
            }

            // Runs outside the lock, last added first. If one action throws, those added before it
            // do not run.
            for (int i = toRun.Length - 1; i >= 0; i--)
            {
                toRun[i]();
            }
        }
    }
}
