// Stand-in for the native engine's setup (SkyLibInterop.ISetup): the engine's key/value settings.
namespace SkyLibInterop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>The engine's settings, kept in memory; listened keys report their changes.</summary>
    public sealed class NativeSetup : ISetup, IListener
    {
        /// <summary>
        /// Settings live only in memory here and are gone with the engine, unlike the engine's
        /// setup, which keeps them on disk.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly HashSet<string> listened = new HashSet<string>();
        private IListenerListener listener;

        public void SetListener(IListenerListener listener) => this.listener = listener;

        public void Listen(string key) => this.listened.Add(key);

        public void unListen() => this.listened.Clear();

        public bool IsDefined245(string key) => this.values.ContainsKey(key);

        public void Delete242(string key) => this.Put(key, null);

        public string GetStr231(string key) => this.values.GetValueOrDefault(key) as string;

        public string GetStr230(string key, string defaultValue) => this.values.GetValueOrDefault(key) as string ?? defaultValue;

        public int GetInt236(string key, int defaultValue) => this.values.GetValueOrDefault(key) is int i ? i : defaultValue;

        public long GetInt64233(string key, long defaultValue) => this.values.GetValueOrDefault(key) is long l ? l : defaultValue;

        public byte[] GetBin228(string key) => this.values.GetValueOrDefault(key) as byte[];

        public byte[] GetBin227(string key, byte[] defaultValue) => this.values.GetValueOrDefault(key) as byte[] ?? defaultValue;

        public void SetStr238(string key, string value) => this.Put(key, value);

        public void SetInt244(string key, int value) => this.Put(key, value);

        public void SetInt64241(string key, long value) => this.Put(key, value);

        public void SetBin235(string key, byte[] value) => this.Put(key, value);

        public string GetSubKey239(string key, uint index) => this.values.Keys.Where(k => k.StartsWith(key + "/", StringComparison.Ordinal)).Select(k => k.Substring(key.Length + 1).Split('/')[0]).Distinct().ElementAtOrDefault((int)index);

        private void Put(string key, object value)
        {
            if (value == null)
            {
                this.values.Remove(key);
            }
            else
            {
                this.values[key] = value;
            }

            var l = this.listener;
            if (l != null && this.listened.Any(k => key.StartsWith(k, StringComparison.Ordinal)))
            {
                Network.Post(() => l.OnChange(key));
            }
        }
    }
}
