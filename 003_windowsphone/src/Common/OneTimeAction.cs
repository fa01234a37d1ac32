using System;
using System.Threading;

namespace Cyvotra.Common
{
    /// <summary>
    /// Runs an action once: later calls (from any thread) do nothing.
    /// </summary>
    public sealed class OneTimeAction
    {
        private int executed;

        /// <summary>
        /// Runs <paramref name="action"/> if no action has been run by this instance yet.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>True if the action was run.</returns>
        public bool ExecuteOnce(Action action)
        {
            VerifyArgument.IsNotNull(action, "action");

            // Exchange marks the instance before the action runs. A racing call therefore returns
            // false at once, and an action that throws is never run again.
            if (Interlocked.Exchange(ref this.executed, 1) != 0)
            {
                return false;
            }

            action();
            return true;
        }
    }
}
