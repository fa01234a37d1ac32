/*
 * Wraps the phone's root application frame to drive page navigation. Relative URIs or strings,
 * optionally with query parameters, all end up in Navigate(Uri), which does nothing while the
 * screen is locked. Navigations to the conversation page run with the current page's out
 * transition removed and then put back. The back stack can be cleared entirely or trimmed down to
 * the home page, after which the home page is reached by going back or by navigating to it. Both
 * special pages are matched by a prefix of their original URI string, so query strings do not
 * prevent a match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public class NavigationServiceFacade : INavigationService
    {
        readonly Uri homePage;
        readonly Uri conversationPage;

        /// <summary>
        /// Both strings become relative URIs, so they must be relative paths such as "/Home.xaml";
        /// an absolute URI string makes the Uri constructor throw.
        /// </summary>
        public NavigationServiceFacade(string homePage, string conversationPage)
            : this(new Uri(homePage, UriKind.Relative), new Uri(conversationPage, UriKind.Relative))
        {
        }

        public NavigationServiceFacade(Uri homePage, Uri conversationPage)
        {
            VerifyArgument.IsNotNull(homePage, "homePage");
            VerifyArgument.IsNotNull(conversationPage, "conversationPage");

            this.homePage = homePage;
            this.conversationPage = conversationPage;
        }

        public bool CanGoBack
        {
            get { return PhoneApplicationFrame.CanGoBack; }
        }

        public bool IsScreenLocked
        {
            get;
            set;
        }

        /// <summary>
        /// Read on every use from Application.Current.RootVisual; it is null when the root visual
        /// is not a PhoneApplicationFrame, and members that use it then throw.
        /// </summary>
        PhoneApplicationFrame PhoneApplicationFrame
        {
            get { return Application.Current.RootVisual as PhoneApplicationFrame; }
        }

        PhoneApplicationPage PhoneApplicationPage
        {
            get { return PhoneApplicationFrame.Content as PhoneApplicationPage; }
        }

        public void Navigate(Uri navigationUri)
        {
            // While IsScreenLocked is true the request is silently dropped, with no error or
            // signal to the caller.
            if (IsScreenLocked == false)
            {
                // Captured before navigating so it can be reapplied afterwards.
                NavigationOutTransition transitionOut = GetOutTransition(navigationUri);

                // Prefix match: "/Conversation.xaml?oid=7" matches a conversation page of
                // "/Conversation.xaml".
                if (navigationUri.OriginalString.StartsWith(conversationPage.OriginalString))
                {
                    RemoveOutTransition();

                    PhoneApplicationFrame.Navigate(navigationUri);

                    // Putting the transition back limits the removal to this one navigation; a
                    // null transition is left unset.
                    RestoreOutTransition(transitionOut);
                }
                else
                {
                    PhoneApplicationFrame.Navigate(navigationUri);
                }
            }
        }

        public void Navigate(string navigationUri)
        {
            Navigate(new Uri(navigationUri, UriKind.Relative));
        }

        public void Navigate(Uri navigationUri, string key, string value)
        {
            Navigate(navigationUri,
                     new Dictionary<string, string> { { key, value } });
        }

        public void Navigate(string navigationUri, string key, string value)
        {
            Navigate(new Uri(navigationUri, UriKind.Relative), key, value);
        }

        public void Navigate(Uri navigationUri, IDictionary<string, string> queryString)
        {
            string fullUri = navigationUri.OriginalString;

            // Each pair becomes key=value& with only the value URL-encoded; e.g. {id: "42"} on
            // "/Page.xaml" gives "/Page.xaml?id=42&", trailing ampersand included. An empty
            // dictionary leaves the URI unchanged.
            if (queryString.Count > 0)
            {
                var parametersStringBuilder = new StringBuilder();

                foreach (KeyValuePair<string, string> parameter in queryString)
                {
                    parametersStringBuilder.AppendFormat("{0}={1}&", parameter.Key, System.Net.HttpUtility.UrlEncode(parameter.Value));
                }

                fullUri = string.Format("{0}?{1}", fullUri, parametersStringBuilder.ToString());
            }

            Navigate(new Uri(fullUri, UriKind.Relative));
        }

        public void Navigate(string navigationUri, IDictionary<string, string> queryString)
        {
            Navigate(new Uri(navigationUri, UriKind.Relative), queryString);
        }

        public void GoBack()
        {
            PhoneApplicationFrame.GoBack();
        }

        public System.Windows.Navigation.JournalEntry RemoveBackEntry()
        {
            return PhoneApplicationFrame.RemoveBackEntry();
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "page",
            Justification = "foreach requires a item")]
        public void ClearBackStack()
        {
            // The back stack is copied first so removing entries does not disturb the loop; each
            // pass removes the top entry while the frame can still go back, emptying the stack.
            foreach (var page in PhoneApplicationFrame.BackStack.ToList())
            {
                if (PhoneApplicationFrame.CanGoBack)
                {
                    PhoneApplicationFrame.RemoveBackEntry();
                }
            }
        }

        public void NavigateToHomePage()
        {
            // Find the home page in the journal(s)
            // The value returned from the JournalEntry.Source doesn't contain the ? parameters
            // If no home page is found go to the home page
            System.Windows.Navigation.JournalEntry homeJournal = null;
            // Counts entries above the home page; if the home page is absent it ends as the full
            // back stack length and homeJournal stays null.
            int numberOfEntries = 0;
            foreach (System.Windows.Navigation.JournalEntry entry in PhoneApplicationFrame.BackStack)
            {
                if (entry.Source.OriginalString.StartsWith(homePage.OriginalString))
                {
                    homeJournal = entry;
                    break;
                }

                ++numberOfEntries;
            }

            try
            {
                if (homePage != null)
                {
                    // Example: back stack [A, B, Home, C] gives numberOfEntries 2, so A and B are
                    // removed and GoBack lands on Home; with no Home entry all entries go,
                    // CanGoBack turns false and the home page is navigated to instead.
                    for (int i = 0; i < numberOfEntries; i++)
                    {
                        if (PhoneApplicationFrame.BackStack.First() != homeJournal)
                        {
                            RemoveBackEntry();
                        }
                    }

                    // With the screen locked the trimming still happens, but no navigation
                    // follows.
                    if (IsScreenLocked == false)
                    {
                        if (CanGoBack)
                        {
                            GoBack();
                        }
                        else
                        {
                            Navigate(homePage);
                        }
                    }
                }
                else
                {
                    Navigate(homePage);
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only the two navigation-timing failures, recognised by message prefix, are
                // logged and swallowed; any other InvalidOperationException is rethrown to the
                // caller.
                if (ex.Message.ToString(CultureInfo.InvariantCulture).
                    StartsWith("Navigation already in progress") ||
                    ex.Message.ToString(CultureInfo.InvariantCulture).
                    StartsWith("Navigation is not allowed when the task is not in the foreground"))
                {
                    ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                }
                else
                {
                    throw;
                }
            }
        }

        NavigationOutTransition GetOutTransition(Uri location)
        {
            return TransitionService.GetNavigationOutTransition(PhoneApplicationPage);
        }

        void RemoveOutTransition()
        {
            TransitionService.SetNavigationOutTransition(PhoneApplicationPage, null);
        }

        void RestoreOutTransition(NavigationOutTransition transitionOut)
        {
            if (transitionOut != null)
            {
                TransitionService.SetNavigationOutTransition(PhoneApplicationPage, transitionOut);
            }
        }
    }
}
