/*
 * Exposes a logout command that records the logout in app settings. When an observer is
 * registered, it also plays a sound, asks the login service to log out and then notifies that
 * observer. The observer can be cleared at any time, and it is checked again when the logout
 * completes.
 */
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
      VerifyArgument.IsNotNull(loginService, "loginService");
      this.loginService = loginService;
    }

    public ICommand Logout
    {
      get
      {
        if (this.onLogoutCommand == null)
          this.onLogoutCommand = new RelayCommand(new Action(this.OnLogoutCommand));
        return this.onLogoutCommand;
      }
    }

    public void RegisterLogoutObserver(Action logoutAction)
    {
      VerifyArgument.IsNotNull(logoutAction, "logoutAction");
      this.logoutObserverAction = logoutAction;
    }

    public void ClearLogoutObserver()
    {
      this.logoutObserverAction = null;
    }

    private void OnLogoutCommand()
    {
      // The flag is saved even when no observer is registered, but then neither the sound nor the
      // service logout happens.
      AppSettings.UserHasLoggedOutSetting = true;
      if (this.logoutObserverAction == null)
        return;
      EffectHelper.PlayLogoutSound();
      this.loginService.Logout(() =>
      {
        // Checked again because ClearLogoutObserver may have run while the logout was in progress.
        if (this.logoutObserverAction == null)
          return;
        this.logoutObserverAction();
      });
    }
  }
}
