namespace Cyvotra.Common
{
    using System;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Runs actions on the application's UI thread.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// The delay of <see cref="RunDelayedOnUIThread(Action)"/>.
        /// </summary>
        private static readonly TimeSpan DefaultDelay = TimeSpan.FromMilliseconds(10);

        /// <summary>
        /// Gets the UI thread's dispatcher.
        /// </summary>
        private static Dispatcher UIDispatcher => Deployment.Current.Dispatcher;

        /// <summary>
        /// Invokes the action on the UI thread: at once when called there, else queued.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void InvokeOnUiThread(Action action)
        {
            // Throws ArgumentNullException named "action" before any thread check, so the error
            // surfaces on the calling thread.
            VerifyArgument.IsNotNull(action, "action");

            // On the UI thread the action runs synchronously, before this method returns; from any
            // other thread it only runs later.
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// Queues the action on the UI thread, even when called there.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void BeginInvoke(Action action)
        {
            VerifyArgument.IsNotNull(action, "action");

            // Never runs inline: even on the UI thread the action waits until the current
            // dispatcher work is finished.
            UIDispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Runs the action on the UI thread with a little delay, using a <see cref="DispatcherTimer"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void RunDelayedOnUIThread(Action action)
        {
            RunDelayedOnUIThread(action, null);
        }

        /// <summary>
        /// Runs the action on the UI thread after the given delay, using a <see cref="DispatcherTimer"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="timeSpan">The delay; a little one when null.</param>
        public static void RunDelayedOnUIThread(Action action, TimeSpan? timeSpan)
        {
            VerifyArgument.IsNotNull(action, "action");

            // A DispatcherTimer ticks on the dispatcher of the thread that creates it, so the
            // timer is built on the UI thread.
            InvokeOnUiThread(() =>
            {
                var timer = new DispatcherTimer { Interval = timeSpan ?? DefaultDelay };
                timer.Tick += (sender, args) =>
                {
                    // Stopping first makes the timer fire once only, even when the action throws.
                    timer.Stop();
                    action();
                };
                timer.Start();
            });
        }

        /// <summary>
        /// Runs the action on the UI thread once <paramref name="condition"/> holds,
        /// checking it again after each <paramref name="repeatedDelay"/>.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="condition">The condition to satisfy.</param>
        /// <param name="repeatedDelay">How long to wait before checking again.</param>
        public static void RunDelayedOnUiThreadWhen(Action action, Func<bool> condition, TimeSpan repeatedDelay)
        {
            VerifyArgument.IsNotNull(action, "action");
            VerifyArgument.IsNotNull(condition, "condition");

            // The condition is first checked after one delay, not at once; while it stays false, a
            // fresh timer is started each round, so the stack never grows, but checking never
            // ends.
            RunDelayedOnUIThread(
                () =>
                {
                    if (condition())
                    {
                        action();
                    }
                    else
                    {
                        RunDelayedOnUiThreadWhen(action, condition, repeatedDelay);
                    }
                },
                repeatedDelay);
        }
    }
}
