namespace ElroTo.Tests
{
    using System;
    using PhoneHost;
    using Xunit;
    using static TestAccounts;

    /// <summary>
    /// The app started by the phone's host, as a test drives it: start, the screen, and signing in through the pages.
    /// </summary>
    internal sealed class PhoneSession : IDisposable
    {
        private PhoneSession(bool fresh)
        {
            this.Phone = new Phone();
            if (fresh)
            {
                // Reinstall clears the store, so only Again starts with what the last run saved.
                this.Phone.Reinstall();
            }

            this.Phone.Start();
        }

        public Phone Phone { get; }

        /// <summary>Starts the app as newly installed.</summary>
        public static PhoneSession Fresh() => new PhoneSession(true);

        /// <summary>Starts the app again with what the last run left in its store.</summary>
        public static PhoneSession Again() => new PhoneSession(false);

        /// <summary>Starts the app as newly installed and signs in through the terms and the login page.</summary>
        public static PhoneSession SignedIn(string name, string password)
        {
            var session = Fresh();
            // A fresh install shows the terms first, so they must be accepted before the login
            // page.
            session.WaitFor("Accept_button");
            session.Run("tap Accept_button");
            session.Run("type UsernameTextBox " + name);
            session.Run("type PasswordBox " + password);
            session.Run("tap SignInButton");
            session.WaitFor("== HomePage ==");
            return session;
        }

        public string Run(string command) => this.Phone.Run(command);

        /// <summary>Waits until the screen shows the text, and returns that screen once the app has settled.</summary>
        public string WaitFor(string text, double seconds = 10)
        {
            string screen = null;
            // The screen is kept from each poll, so a failure shows the last one seen. The screen
            // returned is the one that matched, taken before Settle.
            Assert.True(Eventually(() => (screen = this.Phone.Screen()).Contains(text), seconds), "the screen never showed \"" + text + "\":\n" + screen);
            this.Phone.Settle();
            return screen;
        }

        /// <summary>
        /// Leaves the app as its user does, with the back key down to its first page (each page is navigated from, as on
        /// the phone, so that what a page left subscribed in the process goes with it), then the app closes.
        /// </summary>
        public void Dispose()
        {
            // Ten presses bound the loop if the app never gets back to its first page. Open boxes
            // are declined before each press.
            for (int presses = 0; presses < 10; presses++)
            {
                while (this.Phone.MessageBox != null)
                {
                    this.Phone.Answer(false);
                }

                // False means there is no page left to go back from.
                if (!WindowsPhone.PhoneStandIn.PressBack())
                {
                    break;
                }

                this.Phone.Settle();
            }

            // A box raised by the last press is declined before the app closes.
            while (this.Phone.MessageBox != null)
            {
                this.Phone.Answer(false);
            }

            this.Phone.Close();
        }
    }
}
