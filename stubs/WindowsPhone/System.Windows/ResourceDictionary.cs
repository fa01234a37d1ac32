// Stand-in for Silverlight's System.Windows.ResourceDictionary: resources by key, with merged dictionaries.
namespace System.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Markup;

    /// <summary>Resources by key.</summary>
    public class ResourceDictionary : DependencyObject, IDictionary
    {
        private readonly Dictionary<object, object> items = new Dictionary<object, object>();

        public System.Collections.ObjectModel.Collection<ResourceDictionary> MergedDictionaries { get; } = new System.Collections.ObjectModel.Collection<ResourceDictionary>();

        public int Count => this.items.Count;

        public ICollection Keys => this.items.Keys;

        public ICollection Values => this.items.Values;

        bool IDictionary.IsFixedSize => false;

        bool IDictionary.IsReadOnly => false;

        bool ICollection.IsSynchronized => false;

        object ICollection.SyncRoot => this.items;

        /// <summary>Gets a resource (merged dictionaries too), or null.</summary>
        public object this[object key]
        {
            get
            {
                if (this.items.TryGetValue(key, out var value))
                {
                    return value;
                }

                for (int i = this.MergedDictionaries.Count - 1; i >= 0; i--)
                {
                    if (this.MergedDictionaries[i].Contains(key))
                    {
                        return this.MergedDictionaries[i][key];
                    }
                }

                return this.IsApplicationDictionary ? PhoneTheme.Find(key as string) : null;
            }

            set
            {
                this.items[key] = value;
            }
        }

        /// <summary>Gets or sets whether this is the application's dictionary, which falls back to the phone's theme resources.</summary>
        internal bool IsApplicationDictionary { get; set; }

        public void Add(object key, object value)
        {
            this.items.Add(key, value);
        }

        public bool Contains(object key)
        {
            if (this.items.ContainsKey(key))
            {
                return true;
            }

            foreach (var merged in this.MergedDictionaries)
            {
                if (merged.Contains(key))
                {
                    return true;
                }
            }

            return false;
        }

        public void Remove(object key)
        {
            this.items.Remove(key);
        }

        public void Clear()
        {
            this.items.Clear();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }
}
