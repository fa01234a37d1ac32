/*
 * Backs the form for adding or editing an external phone contact. One constructor starts a blank
 * form with the account's country; the other splits an existing contact id into country and local
 * number. FullPhoneNumber joins "+", the country's dialling prefix and the local number, and that
 * string is what gets saved and returned as the contact's number, so the split and the join must
 * mirror each other.
 */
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
      VerifyArgument.IsNotNull(contactsService, "contactsService");
      VerifyArgument.IsNotNull(accountService, "accountService");
      this.contactsService = contactsService;
      this.accountService = accountService;
      // Phone type index 2 is the default for a new contact; the index is later cast to
      // ContactPhoneNumberType, so it must match that enum's values.
      this.SelectedPhoneType = 2;
      this.SelectedCountry = accountService.CountryInfo;
    }

    public CyvotraOutContactViewModel(string contactId, IContactsService contactsService, IAccountService accountService)
    {
      VerifyArgument.IsNotNull(contactId, "contactId");
      VerifyArgument.IsNotNull(contactsService, "contactsService");
      VerifyArgument.IsNotNull(accountService, "accountService");
      this.contactsService = contactsService;
      this.accountService = accountService;
      // The country must be set before the PhoneNumber step below, which reads this.country and
      // needs it to be non-null.
      this.SelectedCountry = accountService.GetISOCountryInfoFromNumber(contactId);
      this.DisplayName = contactsService.GetDisplayName(contactId);
      // Drops the leading character plus the prefix digits. Example: "+44123456" with prefix 44
      // gives length 2 + 1 = 3, leaving "123456".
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
        this.NotifyPropertyChanged(() => this.PhoneNumber);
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
        this.NotifyPropertyChanged(() => this.DisplayName);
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
        this.NotifyPropertyChanged(() => this.SelectedPhoneType);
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
        this.NotifyPropertyChanged(() => this.SelectedCountry);
      }
    }

    public string FullPhoneNumber
    {
      get
      {
        // Example: prefix 44 and number "123456" give "+44123456".
        return string.Format("+{0}{1}", this.SelectedCountry.DiallingPrefix, this.PhoneNumber);
      }
    }

    public bool IsExistingNumber(string phoneNumber)
    {
      // Exact string match against every list, so the number must be in the same full form.
      return this.contactsService.GetExistingContacts(ContactListType.All).Contains(phoneNumber);
    }

    public void Prepopulate(uint diallingPrefix, string phoneNumber, string countryCode)
    {
      this.PhoneNumber = phoneNumber;
      // Several entries may share a dialling prefix, so the country code picks one; when nothing
      // matches, SelectedCountry becomes null.
      this.SelectedCountry = this.accountService.ISOCountryInfo.Values.FirstOrDefault(x =>
      {
        if (x.DiallingPrefix == diallingPrefix)
          return x.CountryCode == countryCode;
        return false;
      });
    }

    public string AddNewContact()
    {
      this.contactsService.AddCyvotraOutContact(this.FullPhoneNumber, this.DisplayName, (ContactPhoneNumberType) this.selectedPhoneNumberTypeIndex);
      // Returns the composed number, which serves as the new contact's id.
      return this.FullPhoneNumber;
    }

    public string UpdateContact(string contactId)
    {
      VerifyArgument.IsNotNull(contactId, "contactId");
      this.contactsService.UpdateCyvotraOutContact(contactId, this.FullPhoneNumber, this.DisplayName, (ContactPhoneNumberType) this.selectedPhoneNumberTypeIndex);
      return this.FullPhoneNumber;
    }
  }
}
