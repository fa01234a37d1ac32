// Part of the stand-in for the native engine SkyLib: the one in-memory network of the process (accounts, conversations, objects) and the engine thread.
namespace SkyLibInterop
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;

    /// <summary>The network shared by every engine of the process, and the one engine thread that delivers callbacks in order.</summary>
    internal static class Network
    {
        /// <summary>The environment variable that names the accounts file.</summary>
        public const string AccountsVariable = "SKYLIB_ACCOUNTS";

        /// <summary>The lock that guards every engine's state.</summary>
        public static readonly object Lock = new object();

        private static readonly string[] EmergencyNumbers = { "112", "911", "999", "000", "08", "110", "118", "119" };
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private static readonly Dictionary<uint, PropertyStore> Objects = new Dictionary<uint, PropertyStore>();
        private static Dictionary<string, NetAccount> accounts;
        private static uint nextId;
        private static Thread thread;

        /// <summary>Gets the conversations of the network.</summary>
        public static List<NetConversation> Conversations { get; } = new List<NetConversation>();

        /// <summary>Gets the engines of the process.</summary>
        public static List<NativeSkyLib> Engines { get; } = new List<NativeSkyLib>();

        /// <summary>Gets the accounts, read from the accounts file at first use.</summary>
        public static Dictionary<string, NetAccount> Accounts => accounts ??= Load();

        /// <summary>Gets or sets whether the engine keeps an account's password saved, in the app's isolated store as the engine's database would.</summary>
        public static bool IsPasswordSaved(string name, bool? save = null)
        {
            lock (Lock)
            {
                using (var store = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
                {
                    var saved = store.FileExists(SavedAccountsFile) ? ReadLines(store) : new List<string>();
                    if (save.HasValue && saved.Contains(name) != save.Value)
                    {
                        saved.Remove(name);
                        if (save.Value)
                        {
                            saved.Add(name);
                        }

                        using (var writer = new StreamWriter(store.CreateFile(SavedAccountsFile)))
                        {
                            saved.ForEach(writer.WriteLine);
                        }
                    }

                    return saved.Contains(name);
                }
            }
        }

        /// <summary>Gets the current time in unix seconds.</summary>
        public static uint Now => (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        /// <summary>Gets the account of that name, or null.</summary>
        public static NetAccount Find(string name) => name != null && Accounts.TryGetValue(name, out var a) ? a : null;

        /// <summary>Registers a record under a new id.</summary>
        public static uint Register(PropertyStore record)
        {
            lock (Lock)
            {
                Objects[++nextId] = record;
                return nextId;
            }
        }

        /// <summary>Gets a record by id, or null.</summary>
        public static PropertyStore Get(uint id)
        {
            lock (Lock)
            {
                return Objects.TryGetValue(id, out var r) ? r : null;
            }
        }

        /// <summary>Runs an action on the engine thread, after those posted before it.</summary>
        public static void Post(Action action)
        {
            lock (Queue)
            {
                if (thread == null)
                {
                    thread = new Thread(Run) { IsBackground = true, Name = "SkyLib engine" };
                    thread.Start();
                }
            }

            Queue.Add(action);
        }

        /// <summary>Runs an action on the engine thread under the lock (a step of the engine's own work).</summary>
        public static void PostWork(Action action) => Post(() =>
        {
            lock (Lock)
            {
                action();
            }
        });

        /// <summary>Gets the identity type of a name (SkyLib.IDENTITYTYPE): phone numbers, emergency numbers, accounts.</summary>
        public static uint IdentityType(string identity)
        {
            if (IsPhoneNumber(identity))
            {
                return EmergencyNumbers.Contains(Digits(identity)) ? Keys.IDENTITY_PSTN_EMERGENCY : Keys.IDENTITY_PSTN;
            }

            return Find(identity) != null ? Keys.IDENTITY_CYVOTRA : 0u;
        }

        /// <summary>Gets the contact type of a name (Contact.TYPE).</summary>
        public static uint ContactType(string identity)
        {
            switch (IdentityType(identity))
            {
                case Keys.IDENTITY_PSTN: return Keys.TYPE_PSTN;
                case Keys.IDENTITY_PSTN_EMERGENCY: return Keys.TYPE_EMERGENCY_PSTN;
                case Keys.IDENTITY_CYVOTRA: return Keys.TYPE_CYVOTRA;
                default: return Keys.TYPE_UNRECOGNIZED;
            }
        }

        /// <summary>Gets whether the identity is a phone number: digits, or a leading '+' and digits (spaces, dashes and brackets allowed).</summary>
        public static bool IsPhoneNumber(string identity)
        {
            if (string.IsNullOrWhiteSpace(identity))
            {
                return false;
            }

            var s = identity.Trim();
            var body = s.StartsWith("+") ? s.Substring(1) : s;
            return body.Length > 0 && char.IsDigit(body[0]) && body.All(c => char.IsDigit(c) || c == ' ' || c == '-' || c == '(' || c == ')');
        }

        /// <summary>Gets a phone number's digits, with its leading '+'.</summary>
        public static string Digits(string number) => (number.Trim().StartsWith("+") ? "+" : string.Empty) + new string(number.Where(char.IsDigit).ToArray());

        /// <summary>Tells every signed-in engine to bring its objects up to date with the network.</summary>
        public static void RefreshAll()
        {
            foreach (var e in Engines.ToList())
            {
                e.Refresh();
            }
        }

        /// <summary>Gets the engine signed in as that identity, or null.</summary>
        public static NativeSkyLib EngineOf(string identity) => Find(identity)?.Engine;

        private static void Run()
        {
            foreach (var action in Queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("SkyLib stand-in: a callback failed: " + ex);
                }
            }
        }

        /// <summary>Reads the accounts file: SKYLIB_ACCOUNTS, else accounts.txt beside this assembly.
        /// Each line: name | password | full name | buddies (comma-separated) | e-mail (optional); '#' starts a comment.</summary>
        private const string SavedAccountsFile = "SkyLibSavedAccounts";

        private static List<string> ReadLines(System.IO.IsolatedStorage.IsolatedStorageFile store)
        {
            using (var reader = new StreamReader(store.OpenFile(SavedAccountsFile, FileMode.Open, FileAccess.Read)))
            {
                return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            }
        }

        private static Dictionary<string, NetAccount> Load()
        {
            var result = new Dictionary<string, NetAccount>(StringComparer.OrdinalIgnoreCase);
            var path = Environment.GetEnvironmentVariable(AccountsVariable);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Path.GetDirectoryName(typeof(Network).Assembly.Location) ?? AppContext.BaseDirectory, "accounts.txt");
            }

            if (!File.Exists(path))
            {
                return result;
            }

            var buddies = new List<(string, string)>();
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                var f = line.Split('|').Select(x => x.Trim()).ToArray();
                var a = new NetAccount { Name = f[0], Password = f.Length > 1 ? f[1] : string.Empty };
                a.Profile[Keys.CONTACT_FULLNAME] = f.Length > 2 && f[2].Length > 0 ? f[2] : a.Name;
                a.Profile[Keys.CONTACT_EMAILS] = f.Length > 4 && f[4].Length > 0 ? f[4] : a.Name + "@example.com";
                if (f.Length > 5 && f[5].Length > 0)
                {
                    a.Profile[Keys.CONTACT_COUNTRY] = f[5].ToLowerInvariant();
                }

                result[a.Name] = a;
                if (f.Length > 3)
                {
                    buddies.AddRange(f[3].Split(',').Select(b => b.Trim()).Where(b => b.Length > 0).Select(b => (a.Name, b)));
                }
            }

            foreach (var (a, b) in buddies)
            {
                if (result.ContainsKey(b))
                {
                    result[a].Authorized.Add(b);
                    result[b].Authorized.Add(a);
                }
                else if (IsPhoneNumber(b))
                {
                    result[a].PhoneContacts.Add(b);
                }
            }

            return result;
        }
    }
}
