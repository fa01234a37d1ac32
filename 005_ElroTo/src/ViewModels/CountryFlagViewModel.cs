/*
 * Supplies country data for a picker: all countries as a flat list and grouped by first letter,
 * plus a selected country that defaults to the account's country. Groups are built once in the
 * constructor, while the flat list is copied anew on each read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;

namespace Cyvotra.ViewModels
{
  public class CountryFlagViewModel : ViewModelBase
  {
    private readonly IAccountService accountService;
    private CountryInfo selectedCountryInfo;
    private ObservableCollection<CountryInfoGroup> groupedCountries = new ObservableCollection<CountryInfoGroup>();

    public CountryFlagViewModel()
    {
      Verify.IsInDesignTool();
    }

    public CountryFlagViewModel(IAccountService accountService)
    {
      VerifyArgument.IsNotNull(accountService, "contactsService");
      this.accountService = accountService;
      // Every CountryName must be non-empty, as Substring(0, 1) throws on "". Example: "France"
      // and "Finland" both land in group "F"; groups are sorted by that letter.
      IEnumerable<CountryInfoGroup> enumerable = accountService.ISOCountryInfo.Values.GroupBy(t => t.CountryName.Substring(0, 1)).OrderBy(t1 => t1.Key).Select(t1 => new CountryInfoGroup(t1.Key, t1));
      foreach (CountryInfoGroup countryInfoGroup in enumerable)
        this.groupedCountries.Add(countryInfoGroup);
    }

    public CountryInfo SelectedCountry
    {
      get
      {
        // Lazy default: a null selection, including one set explicitly, is replaced by the
        // account's country on the next read.
        if (this.selectedCountryInfo == null)
          this.selectedCountryInfo = this.accountService.CountryInfo;
        return this.selectedCountryInfo;
      }
      set
      {
        this.selectedCountryInfo = value;
        this.NotifyPropertyChanged(() => this.SelectedCountry);
      }
    }

    public List<CountryInfo> Countries
    {
      get
      {
        return new List<CountryInfo>(this.accountService.ISOCountryInfo.Values);
      }
    }

    public ObservableCollection<CountryInfoGroup> GroupedCountries
    {
      get
      {
        return this.groupedCountries;
      }
    }

    public CountryInfo GetCountryInfoFromNumber(string contactId)
    {
      // Falls back to the account's own country when the number matches no known dialling prefix.
      CountryInfo numberFromNumber = this.accountService.GetISOCountryInfoFromNumber(contactId);
      if (numberFromNumber != null)
        return numberFromNumber;
      return this.accountService.CountryInfo;
    }
  }
}
