// Part of the stand-in for the native engine SkyLib: the record behind every native object (id, type, properties by PROPKEY number).
namespace SkyLibInterop
{
    using System;
    using System.Collections.Generic;

    /// <summary>One engine object: its id, its owning engine, its properties keyed by PROPKEY number, and the native handles bound to it.</summary>
    internal sealed class PropertyStore
    {
        private readonly Dictionary<uint, object> values = new Dictionary<uint, object>();
        private readonly List<WeakReference<NativeObject>> handles = new List<WeakReference<NativeObject>>();

        /// <summary>Creates a record of the given object type, registered in the network under a new id.</summary>
        public PropertyStore(NativeSkyLib engine, uint objectType, object tag)
        {
            this.Engine = engine;
            this.Tag = tag;
            this.Id = Network.Register(this);
            this.values[Keys.OBJECT_ID] = this.Id;
            this.values[Keys.OBJECT_TYPE] = objectType;
        }

        /// <summary>Gets the object id.</summary>
        public uint Id { get; }

        /// <summary>Gets the engine whose object this is.</summary>
        public NativeSkyLib Engine { get; }

        /// <summary>Gets the network thing this object shows (an identity, a conversation, a message ...).</summary>
        public object Tag { get; }

        /// <summary>Gets the object type (SkyLib.OBJECTTYPE).</summary>
        public uint ObjectType => (uint)this.values[Keys.OBJECT_TYPE];

        /// <summary>Gets whether the property has a value.</summary>
        public bool Has(uint key) => this.values.ContainsKey(key);

        /// <summary>Gets a property value or null.</summary>
        public object Get(uint key) => this.values.TryGetValue(key, out var v) ? v : null;

        /// <summary>Gets an integer property, or the default.</summary>
        public uint GetInt(uint key, uint defaultValue = 0) => this.Get(key) is uint u ? u : defaultValue;

        /// <summary>Gets a string property, or null.</summary>
        public string GetStr(uint key) => this.Get(key) as string;

        /// <summary>Sets a property; when the value changes, the change goes to the bound handles' listeners and the engine's listener (on the engine thread).</summary>
        public void Set(uint key, object value)
        {
            var old = this.Get(key);
            if (Equals(old, value) || (old is byte[] a && value is byte[] b && a.AsSpan().SequenceEqual(b)))
            {
                return;
            }

            if (value == null)
            {
                this.values.Remove(key);
            }
            else
            {
                this.values[key] = value;
            }

            var listeners = this.Handles();
            var engine = this.Engine;
            var id = this.Id;
            Network.Post(() =>
            {
                foreach (var h in listeners)
                {
                    h.Listener?.OnPropertyChange(key);
                }

                engine?.Listener?.OnObjectPropertyChange(id, key);
            });
        }

        /// <summary>Binds a native handle to this record.</summary>
        public void Bind(NativeObject handle)
        {
            this.handles.RemoveAll(w => !w.TryGetTarget(out var t) || t == handle);
            this.handles.Add(new WeakReference<NativeObject>(handle));
        }

        /// <summary>Unbinds a native handle.</summary>
        public void Unbind(NativeObject handle) => this.handles.RemoveAll(w => !w.TryGetTarget(out var t) || t == handle);

        /// <summary>Gets the live handles bound to this record.</summary>
        public List<NativeObject> Handles()
        {
            var list = new List<NativeObject>();
            foreach (var w in this.handles)
            {
                if (w.TryGetTarget(out var h))
                {
                    list.Add(h);
                }
            }

            return list;
        }
    }
}
