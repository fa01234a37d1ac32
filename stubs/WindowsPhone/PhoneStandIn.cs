// Stand-in glue of the phone platform: what the phone's host (stubs/PhoneHost, or a test) answers for the user,
// and how it waits for the UI thread. Not part of the Windows Phone API.
namespace WindowsPhone
{
    using System;
    using System.IO.IsolatedStorage;
    using System.Threading;
    using System.Windows.Threading;

    public static partial class PhoneStandIn
    {
        /// <summary>Gets or sets how the user answers a message box: (text, caption, can cancel) gives true for OK.</summary>
        public static Func<string, string, bool, bool> AnswerMessageBox { get; set; } = (text, caption, canCancel) => true;

        /// <summary>Gets or sets what the host does when a launcher or chooser is shown (a line such as "WebBrowserTask URI").</summary>
        public static Action<string> TaskShown { get; set; } = what => { };

        /// <summary>Gets or sets what the host does when the phone vibrates (for how long).</summary>
        public static Action<TimeSpan> Vibrated { get; set; } = duration => { };

        /// <summary>Gets or sets the picture file that the photo chooser returns; null cancels.</summary>
        public static Func<string> ChoosePhoto { get; set; } = () => null;

        private static int asking;

        /// <summary>Asks the user (<see cref="AnswerMessageBox"/>); while a box on the UI thread waits, <see cref="Invoke"/> stops waiting.</summary>
        internal static bool Ask(string text, string caption, bool canCancel)
        {
            int counted = Dispatcher.UI.CheckAccess() ? 1 : 0;
            Interlocked.Add(ref asking, counted);
            try
            {
                return AnswerMessageBox(text, caption, canCancel);
            }
            finally
            {
                Interlocked.Add(ref asking, -counted);
            }
        }

        /// <summary>Runs an action on the UI thread and waits for it.</summary>
        public static void Invoke(Action action)
        {
            var dispatcher = Dispatcher.UI;
            if (dispatcher.CheckAccess())
            {
                action();
                return;
            }

            Exception error = null;
            var done = new ManualResetEventSlim();
            dispatcher.BeginInvoke(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done.Set();
                }
            });

            // A message box on the UI thread waits for the user: stop waiting then; the action goes on once answered.
            while (!done.Wait(10) && Volatile.Read(ref asking) == 0)
            {
            }

            if (error != null)
            {
                throw new InvalidOperationException(error.Message, error);
            }
        }

        /// <summary>Waits until the UI thread has run everything queued to it; false if it is still busy after the timeout.</summary>
        public static bool WaitIdle(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            int quiet = 0;
            while (DateTime.UtcNow < end)
            {
                quiet = Dispatcher.UI.IsIdle ? quiet + 1 : 0;
                if (quiet >= 3)
                {
                    return true;
                }

                Thread.Sleep(10);
            }

            return false;
        }

        /// <summary>Reads the application settings back from the isolated store, as the next start of the app would.</summary>
        public static void ReloadSettings()
        {
            IsolatedStorageSettings.ApplicationSettings.Load();
        }
    }
}
