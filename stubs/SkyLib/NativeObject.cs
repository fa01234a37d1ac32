// Stand-in for the native engine's base object (SkyLibInterop.IObjectInterface): a handle bound to one engine object.
namespace SkyLibInterop
{
    using System.Text.RegularExpressions;

    /// <summary>A native handle: blank until a lookup binds it to an engine object; reads and writes that object's properties.</summary>
    public class NativeObject : IObjectInterface
    {
        /// <summary>Gets the bound record, or null while blank.</summary>
        internal PropertyStore Record { get; private set; }

        /// <summary>Gets the listener of property changes.</summary>
        internal IObjectInterfaceListener Listener { get; private set; }

        /// <summary>Gets the engine of the bound record, or null.</summary>
        internal NativeSkyLib Engine => this.Record?.Engine;

        /// <summary>Runs a piece of engine work on the bound record under the lock; false while blank.</summary>
        internal bool Do(System.Func<PropertyStore, bool> work)
        {
            lock (Network.Lock)
            {
                return this.Record != null && work(this.Record);
            }
        }

        /// <summary>Binds this handle to a record (the wrapper keeps this same handle).</summary>
        internal void Bind(PropertyStore record)
        {
            lock (Network.Lock)
            {
                this.Record?.Unbind(this);
                this.Record = record;
                record?.Bind(this);
            }
        }

        /// <summary>Binds a handle passed by ref (or a new one when it is null) and answers whether a record was found.</summary>
        internal static bool BindRef<T>(ref T handle, PropertyStore record, System.Func<T> create) where T : class
        {
            if (record == null)
            {
                return false;
            }

            if (handle == null)
            {
                handle = create();
            }

            (handle as NativeObject)?.Bind(record);
            return true;
        }

        public void SetListener(IObjectInterfaceListener listener) => this.Listener = listener;

        public uint GetObjectID192() => this.Record?.Id ?? 0;

        public uint GetDbID189() => this.Record?.Id ?? 0;

        public uint GetIntProperty198(uint propKey) => this.GetIntProperty196(propKey, 0);

        public uint GetIntProperty196(uint propKey, uint defaultValue)
        {
            lock (Network.Lock)
            {
                return this.Record?.GetInt(propKey, defaultValue) ?? defaultValue;
            }
        }

        public string GetStrProperty_0(uint propKey) => this.GetStrProperty_1(propKey, null);

        public string GetStrProperty_1(uint propKey, string defaultValue)
        {
            lock (Network.Lock)
            {
                return this.Record?.GetStr(propKey) ?? defaultValue;
            }
        }

        public byte[] GetBinProperty_0(uint propKey)
        {
            lock (Network.Lock)
            {
                return this.Record?.Get(propKey) as byte[];
            }
        }

        public bool GetFilenameProperty199(uint propKey, out string value)
        {
            value = this.GetStrProperty_0(propKey);
            return value != null;
        }

        public string GetStrPropertyWithXmlStripped188(uint propKey, string defaultValue)
        {
            var s = this.GetStrProperty_1(propKey, defaultValue);
            return s == null ? null : System.Net.WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", string.Empty));
        }

        public bool GetProperty203(uint propKey, ref IMetatag metatag) => this.GetPropertyOrDefault200(propKey, ref metatag) && this.Record.Has(propKey);

        public bool GetPropertyOrDefault200(uint propKey, ref IMetatag metatag)
        {
            lock (Network.Lock)
            {
                if (this.Record == null)
                {
                    return false;
                }

                var m = metatag as NativeMetatag ?? new NativeMetatag();
                m.Key = propKey;
                m.Value = this.Record.Get(propKey) ?? 0u;
                metatag = m;
                return true;
            }
        }

        public bool SetExtendedProperty193(uint propKey, string value) => this.SetProperty(propKey, value);

        public bool SetExtendedProperty195(uint propKey, uint value) => this.SetProperty(propKey, value);

        public bool SetExtendedProperty197(IMetatag metatag) => metatag is NativeMetatag m && this.SetProperty(m.Key, m.Value);

        public void Unlink190() => this.Bind(null);

        /// <summary>Sets a property of the bound record.</summary>
        internal bool SetProperty(uint propKey, object value)
        {
            lock (Network.Lock)
            {
                this.Record?.Set(propKey, value);
                return this.Record != null;
            }
        }
    }
}
