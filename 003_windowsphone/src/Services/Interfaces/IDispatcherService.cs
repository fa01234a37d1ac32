using System;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// UI-thread scheduling and timers, kept behind an interface.
    /// </summary>
    public interface IDispatcherService
    {
        /// <summary>
        /// Performs an operation on the UI-dispatcher thread.
        /// </summary>
        void InvokeOnUiThread(Action action);

        /// <summary>
        /// A second way to queue work besides InvokeOnUiThread.
        /// </summary>
        void BeginInvoke(Action action);

        /// <summary>
        /// Sets the action to run on ui thread after some delay.
        /// </summary>
        /// <param name="action">The action.</param>
        void RunDelayedOnUIThread(Action action);

        /// <summary>
        /// The TimeSpan is nullable, so null is an accepted argument.
        /// </summary>
        void RunDelayedOnUIThread(Action action, TimeSpan? timeSpan);

        /// <summary>
        /// Runs action once condition is true, checking again after each repeatedDelay.
        /// </summary>
        void RunDelayedOnUiThreadWhen(Action action, Func<bool> condition, TimeSpan repeatedDelay);

        IDispatcherTimer CreateDispacherTimer();

        IDispatcherTimer CreateDispacherTimer(TimeSpan interval);
    }
}
