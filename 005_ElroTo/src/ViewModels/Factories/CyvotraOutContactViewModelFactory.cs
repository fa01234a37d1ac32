/*
 * Creates CyvotraOutContactViewModel instances with the contacts and account services it holds.
 * The overload without an id gives a blank form for a new contact; the one with an id fills the
 * form from that existing contact.
 */
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.ViewModels.Factories
{
  public class CyvotraOutContactViewModelFactory
  {
    private readonly IContactsService contactsService;
    private readonly IAccountService accountService;

    public CyvotraOutContactViewModelFactory(IContactsService contactsService, IAccountService accountService)
    {
      VerifyArgument.IsNotNull(contactsService, "contactsService");
      VerifyArgument.IsNotNull(accountService, "accountService");
      this.contactsService = contactsService;
      this.accountService = accountService;
    }

    public CyvotraOutContactViewModel CreateViewModel()
    {
      return new CyvotraOutContactViewModel(this.contactsService, this.accountService);
    }

    public CyvotraOutContactViewModel CreateViewModel(string contactId)
    {
      VerifyArgument.IsNotNull(contactId, "contactId");
      return new CyvotraOutContactViewModel(contactId, this.contactsService, this.accountService);
    }
  }
}
