// Stand-in for Microsoft.Phone.Shell's application bar: IApplicationBar, ApplicationBar, its icon buttons and menu items.
// The host reads the bar of the shown page and clicks its buttons and menu items by text.
namespace Microsoft.Phone.Shell
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>A page's application bar.</summary>
    public interface IApplicationBar
    {
        event EventHandler<ApplicationBarStateChangedEventArgs> StateChanged;

        bool IsVisible { get; set; }

        bool IsMenuEnabled { get; set; }

        double Opacity { get; set; }

        ApplicationBarMode Mode { get; set; }

        Color BackgroundColor { get; set; }

        Color ForegroundColor { get; set; }

        IList Buttons { get; }

        IList MenuItems { get; }
    }

    /// <summary>An item of the application bar: its text and Click.</summary>
    public interface IApplicationBarMenuItem
    {
        event EventHandler Click;

        bool IsEnabled { get; set; }

        string Text { get; set; }
    }

    /// <summary>An icon button of the application bar.</summary>
    public interface IApplicationBarIconButton : IApplicationBarMenuItem
    {
        Uri IconUri { get; set; }
    }

    /// <summary>The application bar.</summary>
    [ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        public event EventHandler<ApplicationBarStateChangedEventArgs> StateChanged;

        public bool IsVisible { get; set; } = true;

        public bool IsMenuEnabled { get; set; } = true;

        public double Opacity { get; set; } = 1.0;

        public ApplicationBarMode Mode { get; set; }

        public Color BackgroundColor { get; set; }

        public Color ForegroundColor { get; set; }

        public IList Buttons { get; } = new List<object>();

        public IList MenuItems { get; } = new List<object>();
    }

    /// <summary>A menu item of the application bar.</summary>
    public class ApplicationBarMenuItem : IApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
        }

        public ApplicationBarMenuItem(string text)
        {
            this.Text = text;
        }

        public event EventHandler Click;

        public bool IsEnabled { get; set; } = true;

        public string Text { get; set; }

        /// <summary>Clicks the item as the user does (nothing when it is disabled); false when disabled.</summary>
        internal bool PerformClick()
        {
            if (!this.IsEnabled)
            {
                return false;
            }

            this.Click?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    /// <summary>An icon button of the application bar.</summary>
    public class ApplicationBarIconButton : ApplicationBarMenuItem, IApplicationBarIconButton
    {
        public ApplicationBarIconButton()
        {
        }

        public ApplicationBarIconButton(Uri iconUri)
        {
            this.IconUri = iconUri;
        }

        public Uri IconUri { get; set; }
    }

    /// <summary>The arguments of StateChanged: whether the menu shows.</summary>
    public class ApplicationBarStateChangedEventArgs : EventArgs
    {
        public ApplicationBarStateChangedEventArgs(bool isMenuVisible)
        {
            this.IsMenuVisible = isMenuVisible;
        }

        public bool IsMenuVisible { get; }
    }

    /// <summary>How big the application bar is.</summary>
    public enum ApplicationBarMode
    {
        Default,
        Minimized,
    }
}
