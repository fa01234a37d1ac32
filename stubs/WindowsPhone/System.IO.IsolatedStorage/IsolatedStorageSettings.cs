// Stand-in for Silverlight's System.IO.IsolatedStorage.IsolatedStorageSettings: a dictionary that
// Save writes to a file in the app's isolated store, read back when the store is opened.
namespace System.IO.IsolatedStorage
{
    using System.Collections.Generic;
    using System.Text.Json;

    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static readonly IsolatedStorageSettings applicationSettings = new IsolatedStorageSettings();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
            this.Load();
        }

        public static IsolatedStorageSettings ApplicationSettings => applicationSettings;

        public int Count
        {
            get { lock (this.values) { return this.values.Count; } }
        }

        public object this[string key]
        {
            get { lock (this.values) { return this.values[key]; } }
            set { lock (this.values) { this.values[key] = value; } }
        }

        public bool Contains(string key)
        {
            lock (this.values)
            {
                return this.values.ContainsKey(key);
            }
        }

        public void Add(string key, object value)
        {
            lock (this.values)
            {
                this.values.Add(key, value);
            }
        }

        public bool Remove(string key)
        {
            lock (this.values)
            {
                return this.values.Remove(key);
            }
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            lock (this.values)
            {
                if (this.values.TryGetValue(key, out object found) && found is T typed)
                {
                    value = typed;
                    return true;
                }
            }

            value = default(T);
            return false;
        }

        public void Clear()
        {
            lock (this.values)
            {
                this.values.Clear();
            }
        }

        /// <summary>Writes every value, with its type, to the settings file of the isolated store.</summary>
        public void Save()
        {
            var saved = new Dictionary<string, string[]>();
            lock (this.values)
            {
                foreach (var pair in this.values)
                {
                    if (pair.Value != null)
                    {
                        var type = pair.Value.GetType();
                        // Each value is written as JSON by System.Text.Json, beside its type's
                        // assembly-qualified name, so only what that serializer handles comes back
                        // on Load (by default public properties, not fields or DataMember rules);
                        // Silverlight's class writes the settings with DataContractSerializer
                        // instead.
                        saved[pair.Key] = new[] { type.AssemblyQualifiedName, JsonSerializer.Serialize(pair.Value, type) };
                    }
                }
            }

            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile(FileName))
            {
                JsonSerializer.Serialize(stream, saved);
            }
        }

        /// <summary>Reads the settings file again, as a new start of the app would.</summary>
        internal void Load()
        {
            var loaded = new Dictionary<string, object>();
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists(FileName))
                {
                    using (var stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                    {
                        var saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(stream);
                        foreach (var pair in saved)
                        {
                            var type = Type.GetType(pair.Value[0]);
                            if (type != null)
                            {
                                loaded[pair.Key] = JsonSerializer.Deserialize(pair.Value[1], type);
                            }
                        }
                    }
                }
            }

            lock (this.values)
            {
                this.values.Clear();
                foreach (var pair in loaded)
                {
                    this.values[pair.Key] = pair.Value;
                }
            }
        }
    }
}
