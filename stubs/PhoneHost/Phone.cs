// Stand-in for the phone itself: starts the app as the phone does (App.xaml's class, Launching, the start page that
// WMAppManifest.xml names), gives it touch and a text screen, answers its message boxes and choosers, and holds the
// far-end accounts. Used by Program (the program's start) and by the tests.
namespace PhoneHost
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Xml.Linq;
    using WindowsPhone;

    public sealed class Phone
    {
        private static global::LogServer.Server logServer;
        private readonly Dictionary<string, FarEnd> farEnds = new Dictionary<string, FarEnd>();
        private readonly List<string> shown = new List<string>();
        private readonly List<string> unreported = new List<string>();
        private readonly object gate = new object();
        private SemaphoreSlim answer;
        private bool answerOk;
        private string messageBox;
        private string photo;
        private int logsPrinted;

        private readonly string userFolder = Directory.GetCurrentDirectory();

        public Phone()
        {
            PhoneStandIn.AnswerMessageBox = this.ShowMessageBox;
            PhoneStandIn.TaskShown = what => { lock (this.gate) { this.shown.Add(what); this.unreported.Add("shows: " + what); } };
            PhoneStandIn.Vibrated = duration => { lock (this.gate) { this.unreported.Add("vibrates"); } };
            PhoneStandIn.ChoosePhoto = () => { var chosen = this.photo; this.photo = null; return chosen; };
            lock (typeof(Phone))
            {
                if (logServer == null && Environment.GetEnvironmentVariable(global::LogServer.Server.AddressVariable) == null)
                {
                    // The debug page's log upload goes to the stand-in log server on this machine, never to the fixed address.
                    logServer = new global::LogServer.Server();
                    Environment.SetEnvironmentVariable(global::LogServer.Server.AddressVariable, logServer.Address);
                }
            }

            this.logsPrinted = logServer?.Received.Count ?? 0;
        }

        /// <summary>Gets the stand-in log server that the host started, or null when SKYLIB_LOG_SERVER named another.</summary>
        public static global::LogServer.Server UploadServer => logServer;

        /// <summary>Gets the text of the message box that waits for an answer, or null.</summary>
        public string MessageBox
        {
            get { lock (this.gate) { return this.messageBox; } }
        }

        /// <summary>Gets what launchers and choosers were asked to show, oldest first.</summary>
        public IList<string> Shown
        {
            get { lock (this.gate) { return this.shown.ToList(); } }
        }

        /// <summary>Gets the far-end account of that name (signed in by "as NAME login").</summary>
        public FarEnd As(string name)
        {
            return this.farEnds[name];
        }

        /// <summary>
        /// Starts the app as the phone does: the app's folder is the working folder, the class of App.xaml is created on the
        /// UI thread, Launching is raised, and the root frame goes to the start page of WMAppManifest.xml.
        /// </summary>
        public void Start()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            var assembly = Assembly.Load("ElroTo");
            string appClass;
            using (var xaml = assembly.GetManifestResourceStream("App.xaml"))
            {
                appClass = XDocument.Load(xaml).Root.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml")).Value;
            }

            PhoneStandIn.Invoke(() => Activator.CreateInstance(assembly.GetType(appClass, true)));
            PhoneStandIn.Launch();
            var startPage = XDocument.Load("WMAppManifest.xml").Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            PhoneStandIn.Navigate("/" + startPage.TrimStart('/'));
            this.Settle();
        }

        /// <summary>Installs the app anew: its isolated store (settings, the engine's saved sign-in) is emptied.</summary>
        public void Reinstall()
        {
            using (var store = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
            {
                foreach (var file in store.GetFileNames())
                {
                    store.DeleteFile(file);
                }
            }

            PhoneStandIn.ReloadSettings();
        }

        /// <summary>Ends the app as the phone does when the user leaves it with the back key: Closing.</summary>
        public void Close()
        {
            PhoneStandIn.Close();
            this.Settle();
        }

        /// <summary>Runs one command of the host (see Program) and returns the screen after it.</summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return this.Screen();
            }

            string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : string.Empty;
            switch (words[0].ToLowerInvariant())
            {
                case "tap":
                    if (!PhoneStandIn.TapLink(rest))
                    {
                        PhoneStandIn.Tap(this.Element(rest));
                    }

                    break;
                case "type":
                    PhoneStandIn.Type(this.Element(words[1]), words.Length > 2 ? words[2] : string.Empty);
                    break;
                case "key":
                    PhoneStandIn.PressKey(this.Element(words[1]), Enum.Parse<System.Windows.Input.Key>(words[2], true));
                    break;
                case "appbar":
                    if (!PhoneStandIn.ClickAppBar(rest))
                    {
                        throw new InvalidOperationException("no enabled application bar item \"" + rest + "\"");
                    }

                    break;
                case "select":
                    PhoneStandIn.Select(this.Element(words[1]), int.Parse(words[2]));
                    break;
                case "back":
                    PhoneStandIn.PressBack();
                    break;
                case "network":
                    PhoneStandIn.NetworkAvailable = SkyLibInterop.PhoneNetwork.Available = !string.Equals(rest, "off", StringComparison.OrdinalIgnoreCase);
                    break;
                case "lock":
                    PhoneStandIn.Lock();
                    break;
                case "unlock":
                    PhoneStandIn.Unlock();
                    break;
                case "deactivate":
                    PhoneStandIn.Deactivate();
                    break;
                case "activate":
                    PhoneStandIn.Activate(!string.Equals(rest, "tombstoned", StringComparison.OrdinalIgnoreCase));
                    break;
                case "answer":
                    this.Answer(string.Equals(rest, "OK", StringComparison.OrdinalIgnoreCase));
                    break;
                case "photo":
                    this.photo = Path.GetFullPath(rest, this.userFolder);
                    break;
                case "wait":
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)));
                    break;
                case "as":
                    this.RunFarEnd(words[1], words.Length > 2 ? words[2] : string.Empty);
                    break;
                default:
                    throw new InvalidOperationException("unknown command: " + words[0]);
            }

            this.Settle();
            return this.Screen();
        }

        /// <summary>Answers the message box that waits.</summary>
        public void Answer(bool ok)
        {
            SemaphoreSlim waiting;
            lock (this.gate)
            {
                waiting = this.answer;
                this.answerOk = ok;

                // Answered: the box closes now, not when the UI thread next runs.
                this.messageBox = null;
            }

            if (waiting == null)
            {
                throw new InvalidOperationException("no message box is shown");
            }

            waiting.Release();
            SpinWait.SpinUntil(() => { lock (this.gate) { return this.answer != waiting; } }, TimeSpan.FromSeconds(5));
            this.Settle();
        }

        /// <summary>Waits until the UI thread has been quiet for a moment (or a message box waits for an answer).</summary>
        public void Settle()
        {
            var end = DateTime.UtcNow + TimeSpan.FromSeconds(15);
            int quiet = 0;
            while (DateTime.UtcNow < end && this.MessageBox == null)
            {
                quiet = PhoneStandIn.WaitIdle(TimeSpan.FromMilliseconds(50)) ? quiet + 1 : 0;
                if (quiet >= 6)
                {
                    return;
                }

                Thread.Sleep(25);
            }
        }

        /// <summary>Prints the screen: see <see cref="ScreenPrinter"/>.</summary>
        public string Screen()
        {
            var text = new StringBuilder();
            string box = this.MessageBox;
            if (box == null)
            {
                PhoneStandIn.Invoke(() => text.Append(ScreenPrinter.Print()));
            }
            else
            {
                // The UI thread waits in the message box until it is answered.
                text.AppendLine("== " + PhoneStandIn.CurrentPage?.GetType().Name + " ==");
                text.AppendLine("message box: " + box);
            }

            lock (this.gate)
            {
                // What launchers and choosers were asked to show since the last screen (the phone's own screens), and its vibrations.
                this.unreported.ForEach(what => text.AppendLine("phone " + what));
                this.unreported.Clear();
            }

            foreach (var line in logServer?.Received.Skip(this.logsPrinted).ToList() ?? new List<string>())
            {
                text.AppendLine("log server: received " + line);
                this.logsPrinted++;
            }

            foreach (var far in this.farEnds.Values)
            {
                foreach (var happened in far.TakeEvents())
                {
                    text.AppendLine("far end: " + happened);
                }
            }

            return text.ToString();
        }

        /// <summary>Finds an element of the shown page by its x:Name, else by the text it shows.</summary>
        public UIElement Element(string name)
        {
            var found = PhoneStandIn.Find(name) as UIElement;
            if (found == null)
            {
                PhoneStandIn.Invoke(() => found = ScreenPrinter.FindByText(name));
            }

            return found ?? throw new InvalidOperationException("nothing called \"" + name + "\" on the screen");
        }

        private void RunFarEnd(string user, string command)
        {
            var words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length > 0 ? words[0].ToLowerInvariant() : string.Empty;
            if (verb == "login")
            {
                this.farEnds[user] = FarEnd.Login(user);
                return;
            }

            var far = this.As(user);
            string contact = words.Length > 1 ? words[1] : string.Empty;
            string text = words.Length > 2 ? words[2] : string.Empty;
            switch (verb)
            {
                case "say":
                    far.Say(contact, text);
                    break;
                case "reply":
                    far.Reply(command.Substring(words[0].Length).Trim());
                    break;
                case "call":
                    far.Call(contact);
                    break;
                case "answer":
                    far.Answer();
                    break;
                case "hangup":
                    far.Hangup();
                    break;
                case "request":
                    far.Request(contact, text);
                    break;
                case "accept":
                    far.Accept(contact);
                    break;
                case "mood":
                    far.Mood(command.Substring(words[0].Length).Trim());
                    break;
                case "sees":
                    far.Look(contact);
                    break;
                default:
                    throw new InvalidOperationException("unknown far-end command: " + verb);
            }
        }

        private bool ShowMessageBox(string text, string caption, bool canCancel)
        {
            var waiting = new SemaphoreSlim(0);
            lock (this.gate)
            {
                this.messageBox = (string.IsNullOrEmpty(caption) ? string.Empty : caption + ": ") + text + (canCancel ? " [OK/Cancel]" : " [OK]");
                this.answer = waiting;
            }

            waiting.Wait();
            lock (this.gate)
            {
                this.messageBox = null;
                this.answer = null;
                return this.answerOk;
            }
        }
    }
}
