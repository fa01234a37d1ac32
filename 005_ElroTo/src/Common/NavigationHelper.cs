using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using Microsoft.Phone.Controls;
using Cyvotra.Resources;

namespace Cyvotra.Common
{
    public static class NavigationHelper
    {
        /// <summary>
        /// Navigates the Frame to the Home Screen.
        /// </summary>
        public static void NavigateBackToHome()
        {
            // RootVisual is the frame only after the first navigation has completed.
            var rootFrame = (PhoneApplicationFrame)Application.Current.RootVisual;

            var backStackLength = 0;
            var foundHomeScreen = false;

            // Checks if the HomePage is somewhere inside our BackStack and count how many pages are above it.
            foreach (var item in rootFrame.BackStack)
            {
                // BackStack lists the newest entry first, so the count is the number of pages
                // above the newest home entry; for Conversation, Contacts, Home it is 2.
                if (item.Source.ToString().StartsWith(LocationStrings.VIEW_HOME_SCREEN))
                {
                    foundHomeScreen = true;
                    break;
                }

                backStackLength++;
            }

            try
            {
                if (foundHomeScreen)
                {
                    // RemoveBackEntry drops the newest entry; the prefix check stops any removal
                    // once the home entry is on top.
                    for (var i = 0; i < backStackLength; i++)
                    {
                        // Remove the entries above the home screen.
                        var firstEntry = rootFrame.BackStack.First();
                        if (!firstEntry.Source.ToString().StartsWith(LocationStrings.VIEW_HOME_SCREEN))
                        {
                            rootFrame.RemoveBackEntry();
                        }
                    }

                    // With the screen locked the entries are still trimmed, but no navigation
                    // happens.
                    if (!App.ViewModelLocator.IsScreenLocked)
                    {
                        // Navigate back to home screen with animations
                        if (rootFrame.CanGoBack)
                        {
                            // Home is now the top back entry, so GoBack lands on it with the back
                            // animation.
                            rootFrame.GoBack();
                        }
                        else
                        {
                            Navigate(LocationStrings.VIEW_HOME_SCREEN);
                        }
                    }
                }
                else
                {
                    Navigate(LocationStrings.VIEW_HOME_SCREEN);
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only these two messages are logged and swallowed, matched by English prefix; any
                // other InvalidOperationException is rethrown.
                if (!ex.Message.ToString(CultureInfo.InvariantCulture).StartsWith("Navigation already in progress")
                    && !ex.Message.ToString(CultureInfo.InvariantCulture).StartsWith(
                        "Navigation is not allowed when the task is not in the foreground"))
                {
                    throw;
                }

                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                return;
            }            
        }

        /// <summary>
        /// Clears the Back Stack.
        /// </summary>
        public static void ClearBackStack()
        {
            var rootFrame = (PhoneApplicationFrame)Application.Current.RootVisual;
            
            // Now strip out any other back entries
            var backStackLength = rootFrame.BackStack.Count();
            // The count is read once; CanGoBack stops the removal early if the stack empties.
            for (var i = 0; i < backStackLength; i++)
            {
                if (rootFrame.CanGoBack)
                {
                    rootFrame.RemoveBackEntry();
                }
            }
        }

        /// <summary>
        /// Navigates the Frame to the specified view.
        /// </summary>
        /// <param name="location"></param>
        public static void Navigate(string location)
        {
            // An empty location or a locked screen makes this return silently without navigating.
            if (!string.IsNullOrEmpty(location) && !App.ViewModelLocator.IsScreenLocked)
            {
                Action action = () =>
                {
                    var rootFrame = (PhoneApplicationFrame)Application.Current.RootVisual;
                    var sourcePhoneApplicationPage = rootFrame.Content as PhoneApplicationPage;
                    // The out transition is removed only for conversation targets and put back as
                    // soon as Navigate returns.
                    var transitionOut = RemoveOutTransitionIfNavigatingToConversationPage(sourcePhoneApplicationPage, location);
                    rootFrame.Navigate(new Uri(location, UriKind.Relative));                                        
                    RestoreOutTransitionAfterNavigatingToConversationPage(sourcePhoneApplicationPage, transitionOut);
                };
                // Runs on the UI thread, so callers on any thread can navigate.
                DispatcherHelper.InvokeOnUiThread(action);
            }
        }

        /// <summary>
        /// Navigates the Frame to the specified view.
        /// </summary>
        /// <param name="location">The location to navigate to.</param>
        /// <param name="key">The key for the query string parameter.</param>
        /// <param name="value">The value for the query string parameter.</param>
        public static void Navigate(string location, string key, string value)
        {
            if (!string.IsNullOrEmpty(location))
            {
                var newLocation = location;
                // The query is added only when both key and value are non-empty; the value is
                // URL-encoded and the key is not: "/P.xaml", "id", "a&b" gives "/P.xaml?id=a%26b".
                if (!String.IsNullOrEmpty(key) && !String.IsNullOrEmpty(value))
                {
                    newLocation = string.Format("{0}?{1}={2}", location, key, System.Net.HttpUtility.UrlEncode(value));
                }

                NavigationHelper.Navigate(newLocation);
            }
        }

        /// <summary>
        /// Navigates the Frame to the specified view.
        /// </summary>
        /// <param name="location">The view to navigate to.</param>
        /// <param name="queryStringKeysAndValues">A <see cref="IDictionary"/> of key-value pairs.</param>
        public static void Navigate(string location, IDictionary<string, string> queryStringKeysAndValues)
        {
            VerifyArgument.IsNotNullOrEmpty(location);
            VerifyArgument.IsNotNull(queryStringKeysAndValues);

            // An empty location returns without navigating.
            if (String.IsNullOrEmpty(location))
            {
                return;
            }

            var newLocation = location;
            if (queryStringKeysAndValues.Count > 0)
            {
                var stringBuilder = new StringBuilder();

                foreach (var queryStringKeyAndValue in queryStringKeysAndValues)
                {
                    // Each pair ends in '&', so {id:5, m:x} gives "/P.xaml?id=5&m=x&"; keys are
                    // not encoded, and pair order follows the dictionary.
                    stringBuilder.AppendFormat("{0}={1}&", queryStringKeyAndValue.Key, System.Net.HttpUtility.UrlEncode(queryStringKeyAndValue.Value));
                }

                newLocation = string.Format("{0}?{1}", location, stringBuilder);
            }

            NavigationHelper.Navigate(newLocation);
        }

        /// <summary>
        /// Removes out transition, to disable default out animation usage when navigating to ConversationPage (to increase speed).
        /// </summary>
        /// <param name="page">Application page to remove transition from.</param>
        /// <param name="location">The view to navigate to.</param>
        /// <returns>The removed out transition.</returns>
        private static Microsoft.Phone.Controls.NavigationOutTransition RemoveOutTransitionIfNavigatingToConversationPage(PhoneApplicationPage page, string location)
        {
            var transitionOut = (Microsoft.Phone.Controls.NavigationOutTransition)null;

            // Only targets that start with the conversation path lose the transition; otherwise
            // null is returned and the restore step does nothing.
            if (page != null && location.StartsWith(LocationStrings.VIEW_CONVERSATION))
            {
                transitionOut = TransitionService.GetNavigationOutTransition(page);
                TransitionService.SetNavigationOutTransition(page, null); // remove navigation
            }

            return transitionOut;
        }

        /// <summary>
        /// Restores out transition previously removed when navigating to ConversationPage.
        /// </summary>
        /// <param name="page">Application page to restore transition to.</param>
        /// <param name="transitionOut">Out transition.</param>
        private static void RestoreOutTransitionAfterNavigatingToConversationPage(UIElement page, Microsoft.Phone.Controls.NavigationOutTransition transitionOut)
        {
            // Restores only when a transition was actually removed.
            if (page != null && transitionOut != null)
            {
                TransitionService.SetNavigationOutTransition(page, transitionOut);
            }
        }
    }
}
