/*
 * Holds one keyed group of countries for a grouped list. The constructor copies the grouping's
 * items in and uses the lower-cased name as the key, and HasItems reports whether the group holds
 * any.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Cyvotra.Services.Model;

namespace Cyvotra.ViewModels
{
    public class CountryInfoGroup : ObservableCollection<CountryInfo>
    {
        public string Key { get; set; }
        public bool HasItems
        {
            get { return Count != 0; }
            private set {}
        }
        public CountryInfoGroup(string name, IGrouping<string, CountryInfo> t1)
        {
            Key = name.ToLower();
            foreach (var countryInfo in t1)
            {
                Add(countryInfo);
            }
        }
    }
}
