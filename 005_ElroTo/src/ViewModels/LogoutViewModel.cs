using System;
using System.Windows.Input;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;
using Cyvotra.Settings;

namespace Cyvotra.ViewModels
{
  public class LogoutViewModel
  {
    private readonly ILoginService loginService;
    private ICommand onLogoutCommand;
    private Action logoutObserverAction;

    public LogoutViewModel()
    {
      Verify.IsInDesignTool();
    }

    public LogoutViewModel(ILoginService loginService)
    {
      VerifyArgument.IsNotNull((object) loginService, "loginService");
      this.loginService = loginService;
    }

    public ICommand Logout
    {
      get
      {
        if (this.onLogoutCommand == null)
          this.onLogoutCommand = (ICommand) new RelayCommand(new Action(this.OnLogoutCommand));
        return this.onLogoutCommand;
      }
    }

    public void RegisterLogoutObserver(Action logoutAction)
    {
      VerifyArgument.IsNotNull((object) logoutAction, "logoutAction");
      this.logoutObserverAction = logoutAction;
    }

    public void ClearLogoutObserver()
    {
      this.logoutObserverAction = (Action) null;
    }

    private void OnLogoutCommand()
    {
      AppSettings.UserHasLoggedOutSetting = true;
      if (this.logoutObserverAction == null)
        return;
      EffectHelper.PlayLogoutSound();
      this.loginService.Logout((Action) (() =>
      {
        if (this.logoutObserverAction == null)
          return;
        this.logoutObserverAction();
      }));
    }
  }
}
