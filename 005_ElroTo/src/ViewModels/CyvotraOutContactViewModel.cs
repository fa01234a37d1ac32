using System.Linq;
using Cyvotra.Common;
using Cyvotra.Services;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;

namespace Cyvotra.ViewModels
{
  public class CyvotraOutContactViewModel : ViewModelBase
  {
    private readonly IContactsService contactsService;
    private readonly IAccountService accountService;
    private string displayName;
    private string phoneNumber;
    private int selectedPhoneNumberTypeIndex;
    private CountryInfo country;

    public CyvotraOutContactViewModel(IContactsService contactsService, IAccountService accountService)
    {
      VerifyArgument.IsNotNull((object) contactsService, "contactsService");
      VerifyArgument.IsNotNull((object) accountService, "accountService");
      this.contactsService = contactsService;
      this.accountService = accountService;
      this.SelectedPhoneType = 2;
      this.SelectedCountry = accountService.CountryInfo;
    }

    public CyvotraOutContactViewModel(string contactId, IContactsService contactsService, IAccountService accountService)
    {
      VerifyArgument.IsNotNull((object) contactId, "contactId");
      VerifyArgument.IsNotNull((object) contactsService, "contactsService");
      VerifyArgument.IsNotNull((object) accountService, "accountService");
      this.contactsService = contactsService;
      this.accountService = accountService;
      this.SelectedCountry = accountService.GetISOCountryInfoFromNumber(contactId);
      this.DisplayName = contactsService.GetDisplayName(contactId);
      this.PhoneNumber = contactId.Substring(this.country.DiallingPrefix.ToString().Length + 1);
      this.SelectedPhoneType = (int) contactsService.GetPhoneNumberType(contactId);
    }

    public string PhoneNumber
    {
      get
      {
        return this.phoneNumber;
      }
      set
      {
        this.phoneNumber = value;
        this.NotifyPropertyChanged((System.Linq.Expressions.Expression<System.Func<string>>) (() => this.PhoneNumber));
      }
    }

    public string DisplayName
    {
      get
      {
        return this.displayName;
      }
      set
      {
        this.displayName = value;
        this.NotifyPropertyChanged((System.Linq.Expressions.Expression<System.Func<string>>) (() => this.DisplayName));
      }
    }

    public int SelectedPhoneType
    {
      get
      {
        return this.selectedPhoneNumberTypeIndex;
      }
      set
      {
        this.selectedPhoneNumberTypeIndex = value;
        this.NotifyPropertyChanged((System.Linq.Expressions.Expression<System.Func<int>>) (() => this.SelectedPhoneType));
      }
    }

    public CountryInfo SelectedCountry
    {
      get
      {
        return this.country;
      }
      set
      {
        this.country = value;
        this.NotifyPropertyChanged((System.Linq.Expressions.Expression<System.Func<CountryInfo>>) (() => this.SelectedCountry));
      }
    }

    public string FullPhoneNumber
    {
      get
      {
        return string.Format("+{0}{1}", (object) this.SelectedCountry.DiallingPrefix, (object) this.PhoneNumber);
      }
    }

    public bool IsExistingNumber(string phoneNumber)
    {
      return this.contactsService.GetExistingContacts(ContactListType.All).Contains(phoneNumber);
    }

    public void Prepopulate(uint diallingPrefix, string phoneNumber, string countryCode)
    {
      this.PhoneNumber = phoneNumber;
      this.SelectedCountry = Enumerable.FirstOrDefault(this.accountService.ISOCountryInfo.Values, x =>
      {
        if ((int) x.DiallingPrefix == (int) diallingPrefix)
          return x.CountryCode == countryCode;
        return false;
      });
    }

    public string AddNewContact()
    {
      this.contactsService.AddCyvotraOutContact(this.FullPhoneNumber, this.DisplayName, (ContactPhoneNumberType) this.selectedPhoneNumberTypeIndex);
      return this.FullPhoneNumber;
    }

    public string UpdateContact(string contactId)
    {
      VerifyArgument.IsNotNull((object) contactId, "contactId");
      this.contactsService.UpdateCyvotraOutContact(contactId, this.FullPhoneNumber, this.DisplayName, (ContactPhoneNumberType) this.selectedPhoneNumberTypeIndex);
      return this.FullPhoneNumber;
    }
  }
}
