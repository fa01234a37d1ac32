/*
 * Creates CountryFlagViewModel instances that share the account service it was given.
 */
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.ViewModels.Factories
{
  public class CountryFlagViewModelFactory
  {
    private readonly IAccountService accountService;

    public CountryFlagViewModelFactory(IAccountService accountService)
    {
      VerifyArgument.IsNotNull(accountService, "accountService");
      this.accountService = accountService;
    }

    public CountryFlagViewModel CreateViewModel()
    {
      return new CountryFlagViewModel(this.accountService);
    }
  }
}
