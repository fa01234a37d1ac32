namespace Cyvotra.Common
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;

    /// <summary>
    /// Keeps what the user typed, picked or scrolled to in the page's State when the app leaves
    /// (and may be tombstoned), and puts it back when the page comes back.
    /// </summary>
    public static class TombstoneHelper
    {
        /// <summary>
        /// The address the phone navigates to when the app leaves for another app or the start screen.
        /// </summary>
        private const string ExternalUri = "app://external/";

        /// <summary>
        /// Tells whether the page is being left for outside the app, so that its state should be saved.
        /// </summary>
        /// <param name="page">The page being left.</param>
        /// <param name="e">The navigation's arguments.</param>
        /// <returns>True if the navigation leaves the app.</returns>
        public static bool ShouldTombstone(PhoneApplicationPage page, NavigatingCancelEventArgs e)
        {
            VerifyArgument.IsNotNull(page, "page");
            VerifyArgument.IsNotNull(e, "e");

            // A Back navigation never counts, even towards the external address. The address is
            // compared ignoring case.
            return e.NavigationMode != NavigationMode.Back
                && e.Uri != null
                && string.Equals(e.Uri.OriginalString, ExternalUri, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Saves a value in the page's state.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="key">The value's key.</param>
        /// <param name="value">The value.</param>
        public static void SaveState(PhoneApplicationPage page, string key, object value)
        {
            VerifyArgument.IsNotNull(page, "page");
            // Overwrites any value already saved under the key.
            page.State[key] = value;
        }

        /// <summary>
        /// Reads a value from the page's state.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="key">The value's key.</param>
        /// <returns>The value, or null if none was saved.</returns>
        public static object RestoreState(PhoneApplicationPage page, string key)
        {
            VerifyArgument.IsNotNull(page, "page");
            object value;
            // A missing key and a value saved as null both come back as null.
            return page.State.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Saves a text box's text and caret position.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="textBox">The text box.</param>
        public static void SaveState(PhoneApplicationPage page, TextBox textBox)
        {
            if (textBox != null)
            {
                SaveState(page, Key(textBox, "Text"), textBox.Text);
                // Saved as an int. The restore only accepts an int under this key.
                SaveState(page, Key(textBox, "SelectionStart"), textBox.SelectionStart);
            }
        }

        /// <summary>
        /// Restores a text box's text and caret position.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="textBox">The text box.</param>
        public static void RestoreState(PhoneApplicationPage page, TextBox textBox)
        {
            if (textBox != null)
            {
                // Only a string replaces the text. A missing value or one of another type leaves
                // the box as it is.
                var text = RestoreState(page, Key(textBox, "Text")) as string;
                if (text != null)
                {
                    textBox.Text = text;
                }

                var selectionStart = RestoreState(page, Key(textBox, "SelectionStart"));
                if (selectionStart is int)
                {
                    // The caret is clamped to the current text length. For example, a saved 12
                    // with a 5-character text gives 5.
                    textBox.SelectionStart = Math.Min((int)selectionStart, textBox.Text == null ? 0 : textBox.Text.Length);
                }
            }
        }

        /// <summary>
        /// Saves a password box's password.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="passwordBox">The password box.</param>
        public static void SaveState(PhoneApplicationPage page, PasswordBox passwordBox)
        {
            if (passwordBox != null)
            {
                // Stored like any other value under the name-based key, and restored only when it
                // is a string.
                SaveState(page, Key(passwordBox, "Password"), passwordBox.Password);
            }
        }

        /// <summary>
        /// Restores a password box's password.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="passwordBox">The password box.</param>
        public static void RestoreState(PhoneApplicationPage page, PasswordBox passwordBox)
        {
            if (passwordBox != null)
            {
                var password = RestoreState(page, Key(passwordBox, "Password")) as string;
                if (password != null)
                {
                    passwordBox.Password = password;
                }
            }
        }

        /// <summary>
        /// Saves which item of a pivot is shown.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pivot">The pivot.</param>
        public static void SaveState(PhoneApplicationPage page, Pivot pivot)
        {
            if (pivot != null)
            {
                SaveState(page, Key(pivot, "SelectedIndex"), pivot.SelectedIndex);
            }
        }

        /// <summary>
        /// Shows again the pivot item that was shown.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="pivot">The pivot.</param>
        public static void RestoreState(PhoneApplicationPage page, Pivot pivot)
        {
            if (pivot != null)
            {
                var selectedIndex = RestoreState(page, Key(pivot, "SelectedIndex"));
                // The index must lie inside the pivot's current items. With three items (0 to 2),
                // a saved 3 is dropped, as is -1.
                if (selectedIndex is int && (int)selectedIndex >= 0 && (int)selectedIndex < pivot.Items.Count)
                {
                    pivot.SelectedIndex = (int)selectedIndex;
                }
            }
        }

        /// <summary>
        /// Saves how far a scroll viewer is scrolled.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="scrollViewer">The scroll viewer.</param>
        public static void SaveState(PhoneApplicationPage page, ScrollViewer scrollViewer)
        {
            if (scrollViewer != null)
            {
                SaveState(page, Key(scrollViewer, "VerticalOffset"), scrollViewer.VerticalOffset);
            }
        }

        /// <summary>
        /// Scrolls a scroll viewer back to where it was.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="scrollViewer">The scroll viewer.</param>
        public static void RestoreState(PhoneApplicationPage page, ScrollViewer scrollViewer)
        {
            if (scrollViewer != null)
            {
                var offset = RestoreState(page, Key(scrollViewer, "VerticalOffset"));
                // Only a double is accepted, which is the type saved from VerticalOffset.
                if (offset is double)
                {
                    scrollViewer.ScrollToVerticalOffset((double)offset);
                }
            }
        }

        /// <summary>
        /// The key is only the control's name and the property, such as "MessageTextBox.Text".
        /// Controls saved on one page therefore need distinct names, since two with the same name
        /// share keys and overwrite each other.
        /// </summary>
        private static string Key(Control control, string property)
        {
            return control.Name + "." + property;
        }
    }
}
