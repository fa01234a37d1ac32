/*
 * Exposes settings-page values for binding: the formatted version text, the help link and help
 * text from resources, and the automatic sign-in switch. The switch reads and writes the stored
 * app setting directly and raises a change notice on every write.
 */
namespace Cyvotra.ViewModels
{
    using System;
    using Cyvotra.Common;
    using Cyvotra.Resources;

    public class SettingsViewModel : ViewModelBase
    {
        public string Version
        {
            get { return string.Format(LocalizedStrings.SettingsPage_Version, ApplicationVersion.Version); }
        }

        public Uri HelpLink
        {
            get { return new Uri(LocalizedLinksHelper.LinkHelp); }
        }
         
        public string HelpText
        {
            get { return LocalizedStrings.SettingsPage_HelpText; }
        }

        public bool IsAutomaticSignInEnabled
        {
            get
            {
                return Settings.AppSettings.IsAutomaticSignInEnabledSetting;
            }
            set
            {
                Settings.AppSettings.IsAutomaticSignInEnabledSetting = value;
                NotifyPropertyChanged("IsAutomaticSignInEnabled");
            }
        }
    }
}
