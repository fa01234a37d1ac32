// Stand-in for Silverlight's System.Windows.Controls.Frame and Page: navigation by page URI. Navigate finds the page
// class by its XAML path (the embedded XAML's x:Class), creates it, fills its NavigationContext and calls
// OnNavigatingFrom/OnNavigatedFrom/OnNavigatedTo; it keeps the back stack of page instances.
namespace System.Windows.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Markup;
    using System.Windows.Navigation;
    using System.Windows.Threading;

    /// <summary>A page that a frame navigates to.</summary>
    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        public NavigationContext NavigationContext { get; internal set; }

        public string Title { get; set; }

        internal void NavigatingFrom(NavigatingCancelEventArgs e)
        {
            this.OnNavigatingFrom(e);
        }

        internal void NavigatedFrom(NavigationEventArgs e)
        {
            this.OnNavigatedFrom(e);
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            this.OnNavigatedTo(e);
        }

        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }

    /// <summary>Shows one page at a time and navigates between pages.</summary>
    public class Frame : ContentControl, INavigate
    {
        private readonly List<JournalEntry> backStack = new List<JournalEntry>();
        private bool loaded;

        public Frame()
        {
            this.Service = new NavigationService(this);
        }

        public event NavigatedEventHandler Navigated;

        public event NavigatingCancelEventHandler Navigating;

        public event NavigationFailedEventHandler NavigationFailed;

        public bool CanGoBack => this.backStack.Count > 0;

        /// <summary>Gets the back stack, newest first.</summary>
        public IEnumerable<JournalEntry> BackStack => this.backStack.AsEnumerable().Reverse().ToList();

        public Uri CurrentSource { get; private set; }

        public Uri Source
        {
            get { return this.CurrentSource; }
            set { this.Navigate(value); }
        }

        internal NavigationService Service { get; }

        /// <summary>Navigates to a page by its XAML path, on the UI thread after the caller returns.</summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.UI.BeginInvoke(() => this.Perform(source, NavigationMode.New));
            return true;
        }

        public void GoBack()
        {
            if (!this.CanGoBack)
            {
                throw new InvalidOperationException("There is no page to go back to.");
            }

            Dispatcher.UI.BeginInvoke(() =>
            {
                if (this.CanGoBack)
                {
                    this.Perform(this.backStack[this.backStack.Count - 1].Source, NavigationMode.Back);
                }
            });
        }

        public JournalEntry RemoveBackEntry()
        {
            if (this.backStack.Count == 0)
            {
                return null;
            }

            var entry = this.backStack[this.backStack.Count - 1];
            this.backStack.RemoveAt(this.backStack.Count - 1);
            return entry;
        }

        /// <summary>Raised after the new page is shown and loaded (the transition frame runs the page's in-transition).</summary>
        internal virtual void OnPageShown(Page page, NavigationMode mode)
        {
        }

        /// <summary>Raised before the old page goes (the transition frame runs its out-transition).</summary>
        internal virtual void OnPageLeaving(Page page, NavigationMode mode)
        {
        }

        private void Perform(Uri uri, NavigationMode mode)
        {
            var current = this.Content as Page;
            var navigating = new NavigatingCancelEventArgs(uri, mode);
            this.Navigating?.Invoke(this, navigating);
            if (navigating.Cancel)
            {
                return;
            }

            current?.NavigatingFrom(navigating);
            if (navigating.Cancel)
            {
                return;
            }

            Page next;
            if (mode == NavigationMode.Back)
            {
                next = this.backStack[this.backStack.Count - 1].Page;
                this.backStack.RemoveAt(this.backStack.Count - 1);
            }
            else
            {
                try
                {
                    var type = XamlLoader.FindPageClass(uri);
                    if (type == null)
                    {
                        throw new InvalidOperationException("No page has the XAML " + uri.OriginalString);
                    }

                    next = (Page)Activator.CreateInstance(type);
                }
                catch (Exception e)
                {
                    var error = e is Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    var failed = new NavigationFailedEventArgs(uri, error);
                    this.NavigationFailed?.Invoke(this, failed);
                    if (!failed.Handled)
                    {
                        throw new InvalidOperationException("Navigation to " + uri.OriginalString + " failed: " + error.Message, error);
                    }

                    return;
                }

                if (current != null)
                {
                    this.backStack.Add(new JournalEntry(this.CurrentSource, current));
                }
            }

            next.NavigationService = this.Service;
            if (mode != NavigationMode.Back || next.NavigationContext == null)
            {
                // A page shown again by Back is the same instance with the query it was left with (a page may rewrite it).
                next.NavigationContext = NavigationContext.FromUri(uri);
            }
            // IsNavigationInitiator is always true here; on the phone it is false when the app
            // itself did not start the navigation.
            var navigated = new NavigationEventArgs(uri, next, mode, true);
            if (current != null)
            {
                this.OnPageLeaving(current, mode);
                current.NavigatedFrom(navigated);
            }

            this.IsInLoadedTree = false;
            if (current != null)
            {
                UnloadTree(current);
            }

            this.CurrentSource = uri;
            this.Content = next;
            this.Navigated?.Invoke(this, navigated);
            next.NavigatedTo(navigated);
            this.IsInLoadedTree = this.loaded;
            this.loaded = true;
            LoadTree(this);
            this.OnPageShown(next, mode);
        }
    }
}
