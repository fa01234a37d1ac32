using System;
using System.Collections.ObjectModel;
using Cyvotra.Common;

namespace Cyvotra.Model
{
    /// <summary>
    /// A collection with an associated key
    /// </summary>
    /// <typeparam name="T">The type the group represents</typeparam>
    public class ContactGroup<T> :ObservableCollection<T>
    {
        private string key;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ContactGroup()
        {
        }

        /// <summary>
        /// Constructor for a group with a specified name
        /// </summary>
        /// <param name="name">The name of the group</param>
        public ContactGroup(string name)
        {
            // Named groups reject a null or empty name. The default constructor leaves the key
            // null until Key is set.
            VerifyArgument.IsNotNullOrEmpty(name, "name");
            this.key = name;
        }

        public bool HasItems
		{
			get
			{
				// True once the group holds at least one item.
				return this.Items.Count > 0;
			}
		}

        /// <summary>
        /// The key of the group
        /// </summary>
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }

        /// <summary>
        /// Checks if two groups are equal
        /// </summary>
        /// <param name="obj">The object to compare</param>
        /// <returns>True if is equal</returns>
        public override bool Equals(object obj)
        {
            // Only the key decides equality, ignoring case and items, so groups keyed "a" and "A"
            // are equal. Null or another type gives false.
            var group = obj as ContactGroup<T>;

            if (group != null)
                return String.Compare(this.key, group.key, StringComparison.OrdinalIgnoreCase) == 0;
            return false;
        }

        /// <summary>
        /// Gets the group's hash code
        /// </summary>
        /// <returns>The base hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
