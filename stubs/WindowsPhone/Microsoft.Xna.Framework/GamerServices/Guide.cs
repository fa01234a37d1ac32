// Stand-in for Microsoft.Xna.Framework.GamerServices.Guide: the host answers its message box (PhoneStandIn.AnswerMessageBox),
// and the callback comes on the UI thread.
namespace Microsoft.Xna.Framework.GamerServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using WindowsPhone;

    /// <summary>
    /// The phone's system dialogs.
    /// </summary>
    public static class Guide
    {
        private static int visible;

        /// <summary>
        /// Gets a value indicating whether a Guide message box is showing.
        /// </summary>
        public static bool IsVisible
        {
            get { return Volatile.Read(ref visible) != 0; }
        }

        /// <summary>
        /// Shows a message box with up to two buttons; the host answers OK (the first button) or Cancel (the second, or none).
        /// </summary>
        /// <param name="title">The caption.</param>
        /// <param name="text">The message.</param>
        /// <param name="buttons">The buttons' texts.</param>
        /// <param name="focusButton">The button that has the focus.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="callback">Called on the UI thread once answered.</param>
        /// <param name="state">The caller's state.</param>
        /// <returns>The pending answer, for <see cref="EndShowMessageBox"/>.</returns>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Volatile.Write(ref visible, 1);
            int count = buttons == null ? 0 : buttons.Count();
            bool ok = PhoneStandIn.Ask(text, title, count > 1);
            var result = new GuideAnswer(state, ok ? 0 : (count > 1 ? (int?)1 : null));
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                Volatile.Write(ref visible, 0);
                if (callback != null)
                {
                    callback(result);
                }
            });

            return result;
        }

        /// <summary>
        /// Gives the answer of a message box.
        /// </summary>
        /// <param name="result">What <see cref="BeginShowMessageBox"/> returned.</param>
        /// <returns>The index of the button pressed, or null if the box was dismissed.</returns>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((GuideAnswer)result).Button;
        }

        /// <summary>
        /// The answer of a Guide message box.
        /// </summary>
        private sealed class GuideAnswer : IAsyncResult
        {
            private readonly ManualResetEvent done = new ManualResetEvent(true);

            public GuideAnswer(object state, int? button)
            {
                this.AsyncState = state;
                this.Button = button;
            }

            public int? Button { get; private set; }

            public object AsyncState { get; private set; }

            public WaitHandle AsyncWaitHandle
            {
                get { return this.done; }
            }

            public bool CompletedSynchronously
            {
                get { return false; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }
}
