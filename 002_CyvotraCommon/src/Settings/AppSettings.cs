namespace Cyvotra.Settings
{
    using System;
    using System.Diagnostics;
    using System.IO.IsolatedStorage;
    using Cyvotra.Common;

    /// <summary>
    /// Represents a storage location of settings of sort.
    /// </summary>
    /// <remarks>
    /// Adds Synchronization to the Settings functionality
    /// </remarks>
    public static class AppSettings
    {
        /// <summary>
        /// This is one application-wide store, so every key below shares the same namespace and the
        /// key names must stay distinct.
        /// </summary>
        private static readonly IsolatedStorageSettings isolatedStore = IsolatedStorageSettings.ApplicationSettings;
        /// <summary>
        /// These key strings are what is stored on the device. Renaming one makes earlier saved
        /// values unreachable, and the default is read instead.
        /// </summary>
        private const string TCAcceptedSettingKeyName = "TermsAndConditionsAccepted";
        private const string IsAutoAnswerAudioCallEnabledKeyName = "IsAutoAnswerAudioCallEnabledSetting";
        private const string IsAutoAnswerVideoCallEnabledKeyName = "IsAutoAnswerVideoCallEnabledSetting";
        private const string EnableSkylibLogsSettingKeyName = "EnableSkylibLogsSetting";
        private const string EnableAudioApiRecordingsKeyName = "EnableAudioApiRecordings";
        private const string PreviousCyvotraNameSettingKeyName = "PreviousCyvotraNameSetting";
        private const string UserHasLoggedOutSettingKeyName = "UserHasLoggedOutSetting";
        private const string HomeStickyViewSettingKeyNameBase = "HomeStickyViewSettingName_";
        private const string HomeStickyContactFilterSettingKeyNameBase = "HomeStickyContactFilterSettingName_";
        private const string IsAutomaticSignInEnabledKeyName = "IsAutomaticSignInEnabledSetting";

        private const bool TCAcceptedSettingDefault = false;
        private const bool EnableSkylibLogsSettingDefault = false;
        private const bool EnableAudioApiRecordingsDefault = false;
        private const string PreviousCyvotraNameSettingDefault = "";
        /// <summary>
        /// The defaults are returned whenever a key is absent, e.g. on first run. A fresh install
        /// therefore reads as logged out, with automatic sign-in on and the terms not yet accepted.
        /// </summary>
        private const bool UserHasLoggedOutSettingDefault = true;
        private const HomeView HomeStickyViewDefault = HomeView.Contacts;
        private const ContactsFilter HomeStickyContactFilterDefault = ContactsFilter.All;
        private const bool IsAutomaticSignInEnabledDefault = true;

        public static bool UserHasLoggedOutSetting
        {
            get
            {
                return GetValueOrDefault(UserHasLoggedOutSettingKeyName, UserHasLoggedOutSettingDefault);
            }

            set
            {
                AddOrUpdateValue(UserHasLoggedOutSettingKeyName, value);
            }
        }

        public static string PreviousCyvotraNameSetting
        {
            get
            {
                return GetValueOrDefault(PreviousCyvotraNameSettingKeyName, PreviousCyvotraNameSettingDefault);
            }

            set
            {
                AddOrUpdateValue(PreviousCyvotraNameSettingKeyName, value);
            }
        }

        public static bool TermsAndConditionsAccepted
        {
            get
            {
                return GetValueOrDefault(TCAcceptedSettingKeyName, TCAcceptedSettingDefault);
            }

            set
            {
                AddOrUpdateValue(TCAcceptedSettingKeyName, value);
            }
        }

        /// <summary>
        /// store the auto answer audio setting here.
        /// </summary>
        public static bool IsAutoAnswerAudioCallEnabled
        {
            get
            {
                return false;
            }

            set
            {
                AddOrUpdateValue(IsAutoAnswerAudioCallEnabledKeyName, value);
            }
        }

        /// <summary>
        /// store the auto answer video setting here.
        /// </summary>
        public static bool IsAutoAnswerVideoCallEnabled
        {
            get
            {
                return false;
            }

            set
            {
                AddOrUpdateValue(IsAutoAnswerVideoCallEnabledKeyName, value);
            }
        }

        public static bool EnableSkylibLogsSetting
        {
            get
            {
                return GetValueOrDefault(EnableSkylibLogsSettingKeyName, EnableSkylibLogsSettingDefault);
            }

            set
            {
                AddOrUpdateValue(EnableSkylibLogsSettingKeyName, value);
            }
        }

        public static bool EnableAudioApiRecordings
        {
            get
            {
                return GetValueOrDefault(EnableAudioApiRecordingsKeyName, EnableAudioApiRecordingsDefault);
            }

            set
            {
                AddOrUpdateValue(EnableAudioApiRecordingsKeyName, value);
            }
        }

        public static HomeView HomeStickyViewSetting
        {
            get
            {
                // The key is per user: the base plus the last stored name, e.g. the name user1
                // gives HomeStickyViewSettingName_user1. Changing PreviousCyvotraNameSetting
                // switches which stored value this reads and writes, and before any name is stored
                // the default is returned.
                return GetValueOrDefault(HomeStickyViewSettingKeyNameBase + AppSettings.PreviousCyvotraNameSetting, HomeStickyViewDefault);
            }

            set
            {
                AddOrUpdateValue(HomeStickyViewSettingKeyNameBase + AppSettings.PreviousCyvotraNameSetting, value);
            }
        }

        public static ContactsFilter HomeStickyContactsFilterSetting
        {
            get
            {
                // This follows the same per-user key rule as HomeStickyViewSetting, so it depends
                // on PreviousCyvotraNameSetting being set for the current user first.
                return GetValueOrDefault(HomeStickyContactFilterSettingKeyNameBase + AppSettings.PreviousCyvotraNameSetting, HomeStickyContactFilterDefault);
            }

            set
            {
                AddOrUpdateValue(HomeStickyContactFilterSettingKeyNameBase + AppSettings.PreviousCyvotraNameSetting, value);
            }
        }

        public static bool IsAutomaticSignInEnabledSetting
        {
            get
            {
                return GetValueOrDefault(IsAutomaticSignInEnabledKeyName, IsAutomaticSignInEnabledDefault);
            }

            set
            {
                AddOrUpdateValue(IsAutomaticSignInEnabledKeyName, value);
            }
        }

        /// <summary>
        /// Update a setting value for our application.
        /// If the setting does not exist, then add the setting.
        /// </summary>
        /// <param name="key"><![CDATA[Key to store the setting value]]></param>
        /// <param name="value"><![CDATA[Value to be stored in the setting]]></param>
        public static void AddOrUpdateValue(string key, object value)
        {
            // Add is used only for new keys, since adding a key that already exists throws;
            // existing keys are replaced through the indexer.
            if (isolatedStore.Contains(key))
            {
                UpdateValue(key, value);
            }
            else
            {
                AddValue(key, value);
            }
        }

        /// <summary>
        /// Get a setting value for our application. If the setting is not
        /// found, then <paramref name="defaultValue"/> is returned
        /// instead.
        /// </summary>
        /// <typeparam name="T"><![CDATA[Type of the variable being passed in]]></typeparam>
        /// <param name="key"><![CDATA[Key to store the setting value]]></param>
        /// <param name="defaultValue"><![CDATA[Default value to be returned if setting does not exit / failed to get the value]]></param>
        /// <returns><![CDATA[Value of key]]></returns>
        public static T GetValueOrDefault<T>(string key, T defaultValue)
        {
            T value;

            if (isolatedStore.Contains(key))
            {
                // The stored object must be of type T. A value saved under this key as a different
                // type makes this cast throw instead of falling back to the default.
                value = (T)isolatedStore[key];
            }
            else
            {
                value = defaultValue;
            }

            return value;
        }

        /// <summary>
        /// If the app runs within the debugger then the get and set setting should
        /// invoke within UI if required.
        /// </summary>
        /// <param name="key">Key to store the setting value.</param>
        /// <param name="value">Value to be stored in the setting.</param>
        private static void AddValue(string key, object value)
        {
            // Writes go through the UI thread only when a debugger is attached; otherwise they run
            // on the caller's thread.
            if (!Debugger.IsAttached)
            {
                isolatedStore.Add(key, value);
            }
            else
            {
                DispatcherHelper.InvokeOnUiThread(() =>
                {
                    isolatedStore.Add(key, value);
                    isolatedStore.Save();
                });
            }
        }

        /// <summary>
        /// If the app runs within the debugger then the get and set setting should
        /// invoke within UI if required.
        /// </summary>
        /// <param name="key">Key to store the setting value.</param>
        /// <param name="value">Value to be stored in the setting.</param>
        private static void UpdateValue(string key, object value)
        {
            // This uses the same thread rule as AddValue: the UI thread is used only when a
            // debugger is attached.
            if (!Debugger.IsAttached)
            {
                isolatedStore[key] = value;
            }
            else
            {
                DispatcherHelper.InvokeOnUiThread(() =>
                {
                    isolatedStore[key] = value;
                    isolatedStore.Save();
                });
            }
        }
    }
}
