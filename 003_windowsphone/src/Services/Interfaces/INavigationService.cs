using System;
using System.Collections.Generic;
using System.Windows.Navigation;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Navigation targets are given as Uri or string, with query values passed as one key/value
    /// pair or as a dictionary.
    /// </summary>
    public interface INavigationService
    {
        bool CanGoBack { get; }

        /// <summary>
        /// Gets or sets if the idle is disabled.
        /// </summary>
        bool IsScreenLocked { get; set; }

        /// <summary>
        /// Navigates to a Uri
        /// </summary>
        void Navigate(Uri navigationUri);
        /// <summary>
        /// The string and Uri overloads take the same arguments, for each way of passing query
        /// values.
        /// </summary>
        void Navigate(string navigationUri);
        void Navigate(Uri navigationUri, string key, string value);
        void Navigate(string navigationUri, string key, string value);
        void Navigate(Uri navigationUri, IDictionary<string, string> queryString);
        void Navigate(string navigationUri, IDictionary<string, string> queryString);

        /// <summary>
        /// Navigate to the home screen - if that application has one...
        /// </summary>
        void NavigateToHomePage();

        /// <summary>
        /// Check CanGoBack before calling.
        /// </summary>
        void GoBack();

        /// <summary>
        /// RemoveBackEntry drops one entry and returns it; this drops them all.
        /// </summary>
        void ClearBackStack();

        /// <summary>
        /// Removes the last page from the back stack
        /// </summary>
        JournalEntry RemoveBackEntry();
    }
}
