using System;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    /// <summary>
    /// Instance wrapper over the static DispatcherHelper, exposing it through IDispatcherService.
    /// </summary>
    public sealed class DispatcherService : IDispatcherService
    {
        /// <summary>
        /// Invokes the action on the applications UI thread.
        /// </summary>
        /// <param name="action">The action.</param>
        public void InvokeOnUiThread(Action action)
        {
            DispatcherHelper.InvokeOnUiThread(action);
        }

        /// <summary>
        /// Begin async invokes the action on the Dispatcher of the Main Window.
        /// </summary>
        /// <param name="action">The action.</param>
        public void BeginInvoke(Action action)
        {
            DispatcherHelper.BeginInvoke(action);
        }

        /// <summary>
        /// Runs the action on the applications UI thread with a little delay using a System.Windows.Threading.DispatcherTimer object
        /// </summary>
        /// <param name="action">The action.</param>
        public void RunDelayedOnUIThread(Action action)
        {
            DispatcherHelper.RunDelayedOnUIThread(action);
        }

        /// <summary>
        /// Runs the action on the applications UI thread with a specified delay using
        /// a System.Windows.Threading.DispatcherTimer object
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="timeSpan">The delay time.</param>
        public void RunDelayedOnUIThread(Action action, TimeSpan? timeSpan)
        {
            DispatcherHelper.RunDelayedOnUIThread(action, timeSpan);
        }

        /// <summary>
        /// Schedules an action on the applications UI thread,
        /// executing it repeatedly with a delay between runs, until the specified
        /// <paramref name="condition"/> is satisfied.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="condition">The condition to satisfy.</param>
        /// <param name="repeatedDelay">How long to wait before repeating.</param>
        public void RunDelayedOnUiThreadWhen(Action action, Func<bool> condition, TimeSpan repeatedDelay)
        {
            DispatcherHelper.RunDelayedOnUiThreadWhen(action, condition, repeatedDelay);
        }

        /// <summary>
        /// Each call returns a new timer that is not yet running; the caller starts and stops it.
        /// </summary>
        public IDispatcherTimer CreateDispacherTimer()
        {
            return new DispatcherTimerFacade();
        }

        /// <summary>
        /// Only the interval is set here; the returned timer is still stopped.
        /// </summary>
        public IDispatcherTimer CreateDispacherTimer(TimeSpan interval)
        {
            return new DispatcherTimerFacade()
            {
                Interval = interval
            };
        }
    }
}
