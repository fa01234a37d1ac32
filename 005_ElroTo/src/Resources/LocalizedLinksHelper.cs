/*
 * Builds localized web links by filling link templates with the current thread culture's language
 * tag, and for some links the platform ID and application version too. Language maps a few culture
 * names to the tags the templates expect and falls back to the two-letter ISO language code. Each
 * link property formats its template again on every read, so a culture change shows up on the next
 * access.
 */
using Cyvotra.Common;

namespace Cyvotra.Resources
{
  public static class LocalizedLinksHelper
  {
    private const string Portuguese = "pt";
    private const string PortugueseBrazil = "pt-BR";
    private const string Chinese = "zh-CN";
    private const string ChineseTaiwan = "zh-TW";
    private const string NorwegianBokmal = "nb-NO";

    /// <summary>
    /// Worked cases: "pt-BR" stays "pt-BR", "zh-CN" becomes "zh-Hans", "nb-NO" becomes "no", and
    /// "de-DE" falls to the default and yields "de". A "pt-PT" culture also reaches the default and
    /// yields "pt".
    /// </summary>
    public static string Language
    {
      get
      {
        switch (System.Threading.Thread.CurrentThread.CurrentCulture.Name)
        {
          case LocalizedLinksHelper.Portuguese:
            return LocalizedLinksHelper.Portuguese;
          case LocalizedLinksHelper.PortugueseBrazil:
            return LocalizedLinksHelper.PortugueseBrazil;
          case LocalizedLinksHelper.Chinese:
            return "zh-Hans";
          case LocalizedLinksHelper.ChineseTaiwan:
            return "zh-Hant";
          case LocalizedLinksHelper.NorwegianBokmal:
            return "no";
          default:
            return System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
        }
      }
    }

    public static string LinkProblemsSigningIn
    {
      get
      {
        // Placeholders in the template index these arguments by position: {0} platform ID, {1}
        // application version, {2} language; reordering the array changes the resulting link.
        return string.Format(LocationStrings.LINK_FORGOT_PASSWORD, new object[3]
        {
          Constants.WindowsPhonePlatformID,
          ApplicationVersion.Version,
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkAccountBlocked
    {
      get
      {
        return string.Format(LocationStrings.LINK_ACCOUNT_BLOCKED, new object[3]
        {
          Constants.WindowsPhonePlatformID,
          ApplicationVersion.Version,
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkCallForwarding
    {
      get
      {
        // Only the language is supplied, so this template may use {0} alone; any higher
        // placeholder would make string.Format throw FormatException.
        return string.Format(LocationStrings.LINK_CALL_FORWARDING, new object[1]
        {
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkCreateAccount
    {
      get
      {
        // Here the version is {0} and the language is {1}, unlike the sign-in and blocked-account
        // links, where the version is {1}.
        return string.Format(LocationStrings.LINK_CREATE_ACCOUNT, new object[2]
        {
          ApplicationVersion.Version,
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkHelp
    {
      get
      {
        // The help link is taken whole from the localized strings and does not go through
        // Language.
        return LocalizedStrings.SettingsPage_HelpUri;
      }
    }

    public static string LinkHelpBeta
    {
      get
      {
        return string.Format(LocationStrings.LINK_HELP_BETA, new object[1]
        {
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkMyAccount
    {
      get
      {
        return string.Format(LocationStrings.LINK_MY_ACCOUNT, new object[1]
        {
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkOnlineNumber
    {
      get
      {
        return string.Format(LocationStrings.LINK_ONLINE_NUMBER, new object[1]
        {
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkCyvotraCredit
    {
      get
      {
        return string.Format(LocationStrings.LINK_CYVOTRA_CREDIT, new object[1]
        {
          LocalizedLinksHelper.Language
        });
      }
    }

    public static string LinkVoicemail
    {
      get
      {
        return string.Format(LocationStrings.LINK_VOICEMAIL, new object[1]
        {
          LocalizedLinksHelper.Language
        });
      }
    }
  }
}
