namespace Cyvotra.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Cyvotra.Common;

    /// <summary>
    /// Shows the number of unread conversations on every page that has a place for it
    /// (an element named NotificationBadgeContainer).
    /// </summary>
    public sealed class NotificationBadge
    {
        /// <summary>
        /// The name of the element that holds the badge on a page.
        /// </summary>
        private const string ContainerName = "NotificationBadgeContainer";

        private static readonly NotificationBadge instance = new NotificationBadge();

        private PhoneApplicationFrame frame;

        private NotificationBadge()
        {
        }

        /// <summary>
        /// Gets the one badge of the application.
        /// </summary>
        public static NotificationBadge Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Starts showing the badge on the pages that the frame navigates to.
        /// </summary>
        /// <param name="rootFrame">The application's root frame.</param>
        public void Initialize(PhoneApplicationFrame rootFrame)
        {
            VerifyArgument.IsNotNull(rootFrame, "rootFrame");

            if (this.frame != null)
            {
                this.frame.Navigated -= this.OnNavigated;
            }

            this.frame = rootFrame;
            this.frame.Navigated += this.OnNavigated;
        }

        private static FrameworkElement FindContainer(FrameworkElement page)
        {
            return page.FindName(ContainerName) as FrameworkElement ?? VisualTreeWalker.FindVisualChild(page, ContainerName);
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            var page = e.Content as FrameworkElement;
            var locator = CommonAppOperations.ViewModelLocator;
            if (page == null || locator == null)
            {
                return;
            }

            var container = FindContainer(page);
            if (container == null)
            {
                return;
            }

            var badge = new TextBlock { Name = "NotificationBadgeCount", DataContext = locator.UnreadConversationCountViewModel };
            badge.SetBinding(TextBlock.TextProperty, new Binding("CountText"));
            badge.SetBinding(UIElement.VisibilityProperty, new Binding("BadgeVisibility"));

            var contentControl = container as ContentControl;
            var panel = container as Panel;
            if (contentControl != null)
            {
                contentControl.Content = badge;
            }
            else if (panel != null)
            {
                panel.Children.Clear();
                panel.Children.Add(badge);
            }
        }
    }
}
