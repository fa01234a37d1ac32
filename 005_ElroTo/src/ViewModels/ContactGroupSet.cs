/*
 * Keeps one contact group per key character, in the order the keys are given, and maps any
 * character to one of those groups. A lookup by character falls back to the first key's group when
 * the character is not a letter or not among the keys.
 */
namespace Cyvotra.ViewModels
{
    using Cyvotra.Common;
    using Cyvotra.Model;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public sealed class ContactGroupSet<TItemViewModel>
    {
        private readonly List<char> keys;
        private readonly ObservableKeyCollection<string, ContactGroup<TItemViewModel>> groups = new ObservableKeyCollection<string, ContactGroup<TItemViewModel>>(item => item.Key);
        
        public ContactGroupSet(IEnumerable<char> keys)
        {
            VerifyArgument.IsNotNull(keys, "keys");
            VerifyArgument.IsTrue((keys.Any()), "There are no contact group keys");

            this.keys = keys.ToList();

            foreach (var key in this.keys)
            {
                this.groups.Add(new ContactGroup<TItemViewModel>(key.ToString(CultureInfo.CurrentUICulture)));
            }
        }

        public ObservableKeyCollection<string, ContactGroup<TItemViewModel>> Groups
        {
            get
            {
                return this.groups;
            }
        }

        public ContactGroup<TItemViewModel> GetGroupByKey(char groupKey)
        {
            return this.groups.GetByKey(this.GetGroupKeyAsString(groupKey));
        }

        public int TotalContactCount
        {
            get
            {
                // Sums members across all groups; HasContacts below stops at the first non-empty
                // group.
                return this.groups.Sum(item => item.Count);
            }
        }

        public bool HasContacts
        {
            get 
            {
                return this.groups.Any(item => item.Count > 0);
            }
        }

        /// <summary>
        /// Containment is case-sensitive: with keys '#', 'a', 'b', the char 'a' maps to "a", while
        /// '7' and 'A' both map to "#".
        /// </summary>
        private string GetGroupKeyAsString(char groupKey)
        {
            return (char.IsLetter(groupKey) && this.keys.Contains(groupKey) ? groupKey : this.keys[0]).ToString(CultureInfo.CurrentUICulture);
        }
    }
}
