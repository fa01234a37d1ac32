/*
 * Runs a Windows Phone debug page that loads stored diagnostic settings into checkboxes, lists log
 * files from ComSkyLib.Utility and lets the user upload or delete chosen logs or all of them. The
 * constructor subscribes to the utility's upload-complete event, copies AppSettings into the
 * checkboxes and fills the list. Each checkbox handler writes its value straight back to
 * AppSettings or to the host's rendering diagnostics. Uploads need a username and password first,
 * and their results arrive later through the event, which shows them in a message box on the UI
 * thread.
 */
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Cyvotra.Services;
using Cyvotra.Settings;
using System.Windows.Resources;



namespace Cyvotra.View
{
	public partial class DebugPage : PhoneApplicationPage
	{
		public DebugPage()
		{
			InitializeComponent();

            // Subscribing before any upload button can be pressed means no completion result is
            // missed.
            ComSkyLib.Utility.LogUploadComplete += OnLogUploadComplete;
            EnableSkyLibLogs.IsChecked = AppSettings.EnableSkylibLogsSetting;
            EnableAudioApiRecordings.IsChecked = AppSettings.EnableAudioApiRecordings;
            EnableAutoAnswerAudioCall.IsChecked = AppSettings.IsAutoAnswerAudioCallEnabled;
            EnableAutoAnswerVideoCall.IsChecked = AppSettings.IsAutoAnswerVideoCallEnabled;

            // IsChecked is a nullable bool, so comparing with true treats null as off. While
            // logging is on, the list and the four upload and delete buttons are disabled, but the
            // list is still filled below.
            if (EnableSkyLibLogs.IsChecked == true)
            {
                DisableAllButtonsAndList();
            }

            UpdateListOfLogfiles();
		}

        /// <summary>
        /// BeginInvoke queues the message box on the UI thread, so this can be called from the
        /// upload callback even if it arrives on another thread. It returns before the box is
        /// shown.
        /// </summary>
        private static void ShowNotification(string text)
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                MessageBox.Show(text);
            });
        }

        private void OnLogUploadComplete(object sender, ComSkyLib.Utility.OnLogUploadCompleteArgs e)
        {
            // Only 200 OK counts as success and 401 gets the credentials message. Any other
            // status, for example 500, falls to the generic failure text.
            switch (e.WebResponse.StatusCode)
            {
                case HttpStatusCode.OK:
                    ShowNotification("Successfully uploaded log file " + e.LogName);
                    break;
                case HttpStatusCode.Unauthorized:
                    ShowNotification("Upload failed for " + e.LogName + " LDAP username/password is incorrect.");
                    break;
                default:
                    ShowNotification("Upload failed for " + e.LogName);
                    break;
            }
        }


        /// <summary>
        /// Items are appended without clearing, so a caller that refreshes must clear the list
        /// first, as BtnDelete_Click does. A null result leaves the list as it was.
        /// </summary>
        private void UpdateListOfLogfiles()
        {
            List<string> logNames = ComSkyLib.Utility.GetLogNames();
            if (logNames == null)
            {
                return;
            }

            foreach (string logName in logNames)
            {
                lstSkyLibLogs.Items.Add(logName);
            }
        }

        /// <summary>
        /// Each toggle writes its setting at once, with no separate save step.
        /// </summary>
        private void EnableAutoAnswerAudioCall_Checked(object sender, RoutedEventArgs e)
        {
            AppSettings.IsAutoAnswerAudioCallEnabled = true;
        }

        private void EnableAutoAnswerAudioCall_Unchecked(object sender, RoutedEventArgs e)
        {
            AppSettings.IsAutoAnswerAudioCallEnabled = false;
        }

        private void EnableAutoAnswerVideoCall_Checked(object sender, RoutedEventArgs e)
        {
            AppSettings.IsAutoAnswerVideoCallEnabled = true;
        }

        private void EnableAutoAnswerVideoCall_Unchecked(object sender, RoutedEventArgs e)
        {
            AppSettings.IsAutoAnswerVideoCallEnabled = false;
        }

        private void EnableSkyLibLogs_Checked(object sender, RoutedEventArgs e)
        {
            AppSettings.EnableSkylibLogsSetting = true;
        }

        private void EnableSkyLibLogs_Unchecked(object sender, RoutedEventArgs e)
        {
            AppSettings.EnableSkylibLogsSetting = false;
        }

        private void EnableAudioApiRecordings_Checked(object sender, RoutedEventArgs e)
        {
            AppSettings.EnableAudioApiRecordings = true;
        }

        private void EnableAudioApiRecordings_Unchecked(object sender, RoutedEventArgs e)
        {
            AppSettings.EnableAudioApiRecordings = false;
        }

        /// <summary>
        /// The username is checked first, so if both fields are empty only the username message
        /// appears and focus moves to that box.
        /// </summary>
        private bool UsernamePasswordCheck()
        {
            if (string.IsNullOrEmpty(txtUsername.Text))
            {
                MessageBox.Show("LDAP username is required");
                txtUsername.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(txtPassword.Password))
            {
                MessageBox.Show("LDAP password is required");
                txtPassword.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// A tap turns on multi-select mode, and each upload or delete action turns it off again.
        /// </summary>
        private void LstSkyLibLogs_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            lstSkyLibLogs.IsSelectionEnabled = true;
        }

        private void BtnUpload_Click(object sender, RoutedEventArgs e)
        {
            if (!UsernamePasswordCheck())
            {
                return;
            }

            List<string> selectedLogs = new List<string>();
            string selectedLogsString = string.Empty;

            // The items are the strings added by UpdateListOfLogfiles. Selecting "a" and "b" gives
            // the text "a\nb\n". With nothing selected, an empty list is sent and the message
            // shows only its prefix.
            foreach (string selected in lstSkyLibLogs.SelectedItems)
            {
                selectedLogs.Add(selected);
                selectedLogsString = selectedLogsString + selected + '\n';
            }

            // The upload runs asynchronously, so this message only reports the start. The outcome
            // comes through OnLogUploadComplete.
            ComSkyLib.Utility.UploadLogs(txtUsername.Text, txtPassword.Password, selectedLogs);
            ShowNotification("Uploading log file(s): " + selectedLogsString);
            lstSkyLibLogs.IsSelectionEnabled = false;
        }

        private void BtnUploadAll_Click(object sender, RoutedEventArgs e)
        {
            if (!UsernamePasswordCheck())
            {
                return;
            }

            ComSkyLib.Utility.UploadAllLogs(txtUsername.Text, txtPassword.Password);
            ShowNotification("Uploading all logs...");
            lstSkyLibLogs.IsSelectionEnabled = false;
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            List<string> selectedLogs = new List<string>();
            // The selection is copied before Items.Clear below, because clearing the items also
            // empties SelectedItems.
            foreach (string log in lstSkyLibLogs.SelectedItems)
            {
                selectedLogs.Add(log);
            }

            ComSkyLib.Utility.DeleteLogs(selectedLogs);
            lstSkyLibLogs.IsSelectionEnabled = false;

            lstSkyLibLogs.Items.Clear();
            // The list is reloaded from the utility so it shows only the logs that remain.
            UpdateListOfLogfiles();
        }

        private void BtnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            ComSkyLib.Utility.DeleteAllLogs();
            lstSkyLibLogs.IsSelectionEnabled = false;

            // The list is not reloaded here and stays empty after all logs are deleted.
            lstSkyLibLogs.Items.Clear();
        }

        /// <summary>
        /// This is called only from the constructor. Unchecking the logging box does not enable
        /// these controls again while the page stays open.
        /// </summary>
        private void DisableAllButtonsAndList()
        {
            btnDelete.IsEnabled = false;
            btnDeleteAll.IsEnabled = false;
            btnUpload.IsEnabled = false;
            btnUploadAll.IsEnabled = false;
            lstSkyLibLogs.IsEnabled = false;
        }

        /// <summary>
        /// These rendering diagnostics go straight to the host settings. They are not stored in
        /// AppSettings and are not read back when the page is built.
        /// </summary>
        private void EnableFPS_Checked(object sender, RoutedEventArgs e)
        {
            Application.Current.Host.Settings.EnableFrameRateCounter = true;
        }

        private void EnableFPS_Unchecked(object sender, RoutedEventArgs e)
        {
            Application.Current.Host.Settings.EnableFrameRateCounter = false;
        }

        private void EnableRedraw_Checked(object sender, RoutedEventArgs e)
        {
            Application.Current.Host.Settings.EnableRedrawRegions = true;
        }

        private void EnableRedraw_Unchecked(object sender, RoutedEventArgs e)
        {
            Application.Current.Host.Settings.EnableRedrawRegions = false;
        }

        private void EnableCacheVis_Checked(object sender, RoutedEventArgs e)
        {
            Application.Current.Host.Settings.EnableCacheVisualization = true;
        }

        private void EnableCacheVis_Unchecked(object sender, RoutedEventArgs e)
        {
            Application.Current.Host.Settings.EnableCacheVisualization = false;
        }

        private void DeleteLog_Click(object sender, RoutedEventArgs e)
        {
        }

	}
}
