// Stand-in for Silverlight's System.Windows.Navigation: the navigation service of a frame, its context (QueryString),
// journal entries, navigation modes and the navigation event arguments.
namespace System.Windows.Navigation
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    /// <summary>How a page was reached.</summary>
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
        Refresh,
        Reset,
    }

    /// <summary>Something that navigates to a URI.</summary>
    public interface INavigate
    {
        bool Navigate(Uri source);
    }

    /// <summary>A page's way to its frame's navigation.</summary>
    public sealed class NavigationService
    {
        private readonly Frame frame;

        internal NavigationService(Frame frame)
        {
            this.frame = frame;
        }

        public event NavigatedEventHandler Navigated
        {
            add { this.frame.Navigated += value; }
            remove { this.frame.Navigated -= value; }
        }

        public event NavigatingCancelEventHandler Navigating
        {
            add { this.frame.Navigating += value; }
            remove { this.frame.Navigating -= value; }
        }

        public bool CanGoBack => this.frame.CanGoBack;

        public IEnumerable<JournalEntry> BackStack => this.frame.BackStack;

        public Uri CurrentSource => this.frame.CurrentSource;

        public Uri Source => this.frame.Source;

        public bool Navigate(Uri source)
        {
            return this.frame.Navigate(source);
        }

        public void GoBack()
        {
            this.frame.GoBack();
        }

        public JournalEntry RemoveBackEntry()
        {
            return this.frame.RemoveBackEntry();
        }
    }

    /// <summary>What the page was navigated with: the URI's query string.</summary>
    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            this.QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; }

        /// <summary>Reads the query string of a page URI ("/View/Page.xaml?a=1&amp;b=2").</summary>
        internal static NavigationContext FromUri(Uri uri)
        {
            var query = new Dictionary<string, string>();
            var text = uri.OriginalString;
            int mark = text.IndexOf('?');
            if (mark >= 0)
            {
                foreach (var pair in text.Substring(mark + 1).Split('&'))
                {
                    if (pair.Length == 0)
                    {
                        continue;
                    }

                    int equals = pair.IndexOf('=');
                    var key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
                    var value = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                    query[key] = value;
                }
            }

            return new NavigationContext(query);
        }
    }

    /// <summary>A page in the back stack.</summary>
    public sealed class JournalEntry
    {
        internal JournalEntry(Uri source, Page page)
        {
            this.Source = source;
            this.Page = page;
        }

        public Uri Source { get; }

        /// <summary>Gets the page instance, which going back shows again.</summary>
        internal Page Page { get; }
    }

    /// <summary>The delegate of Navigated.</summary>
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    /// <summary>The delegate of Navigating.</summary>
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);

    /// <summary>The delegate of NavigationFailed.</summary>
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    /// <summary>The arguments of Navigated, OnNavigatedTo and OnNavigatedFrom.</summary>
    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri, object content, NavigationMode mode, bool isNavigationInitiator)
        {
            this.Uri = uri;
            this.Content = content;
            this.NavigationMode = mode;
            this.IsNavigationInitiator = isNavigationInitiator;
        }

        public Uri Uri { get; }

        public object Content { get; }

        public NavigationMode NavigationMode { get; }

        public bool IsNavigationInitiator { get; }
    }

    /// <summary>The arguments of Navigating and OnNavigatingFrom: the navigation can be cancelled.</summary>
    public sealed class NavigatingCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        internal NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            this.Uri = uri;
            this.NavigationMode = mode;
        }

        public Uri Uri { get; }

        public NavigationMode NavigationMode { get; }

        public bool IsNavigationInitiator => true;
    }

    /// <summary>The arguments of NavigationFailed.</summary>
    public sealed class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            this.Uri = uri;
            this.Exception = exception;
        }

        public Uri Uri { get; }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }
}
