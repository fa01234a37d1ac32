// Stand-in for Microsoft.Phone.Controls' PhoneApplicationPage, PhoneApplicationFrame and the toolkit's TransitionFrame,
// with page orientation and the Obscured/Unobscured (lock screen) events.
namespace Microsoft.Phone.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using Microsoft.Phone.Shell;

    /// <summary>A page of a phone app: application bar, orientation, back key, State.</summary>
    public class PhoneApplicationPage : Page
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(PageOrientation), typeof(PhoneApplicationPage), new PropertyMetadata(PageOrientation.PortraitUp));

        public static readonly DependencyProperty ApplicationBarProperty =
            DependencyProperty.Register("ApplicationBar", typeof(IApplicationBar), typeof(PhoneApplicationPage), new PropertyMetadata((object)null));

        public event EventHandler<CancelEventArgs> BackKeyPress;

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        public IApplicationBar ApplicationBar
        {
            get { return (IApplicationBar)this.GetValue(ApplicationBarProperty); }
            set { this.SetValue(ApplicationBarProperty, value); }
        }

        public PageOrientation Orientation
        {
            get { return (PageOrientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        public SupportedPageOrientation SupportedOrientations { get; set; } = SupportedPageOrientation.Portrait;

        /// <summary>Gets the page's state, kept while the page is in the back stack.</summary>
        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();

        /// <summary>Presses the back key on this page: BackKeyPress and OnBackKeyPress; true if the page cancelled it.</summary>
        internal bool PressBack()
        {
            var args = new CancelEventArgs();
            this.BackKeyPress?.Invoke(this, args);
            this.OnBackKeyPress(args);
            return args.Cancel;
        }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        protected virtual void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            this.OrientationChanged?.Invoke(this, e);
        }
    }

    /// <summary>The phone app's root frame.</summary>
    public class PhoneApplicationFrame : Frame
    {
        public PhoneApplicationFrame()
        {
            Current = this;
        }

        public event EventHandler<ObscuredEventArgs> Obscured;

        public event EventHandler Unobscured;

        public PageOrientation Orientation => (this.Content as PhoneApplicationPage)?.Orientation ?? PageOrientation.PortraitUp;

        /// <summary>Gets the frame created last: the app's root frame.</summary>
        internal static PhoneApplicationFrame Current { get; private set; }

        internal void RaiseObscured(bool locked)
        {
            this.Obscured?.Invoke(this, new ObscuredEventArgs(locked));
        }

        internal void RaiseUnobscured()
        {
            this.Unobscured?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A root frame that runs the pages' navigation transitions (at once here).</summary>
    public class TransitionFrame : PhoneApplicationFrame
    {
        internal override void OnPageLeaving(Page page, NavigationMode mode)
        {
            var transition = TransitionService.GetNavigationOutTransition(page);
            transition?.Run(mode == NavigationMode.Back ? transition.Backward : transition.Forward, page);
        }

        internal override void OnPageShown(Page page, NavigationMode mode)
        {
            var transition = TransitionService.GetNavigationInTransition(page);
            transition?.Run(mode == NavigationMode.Back ? transition.Backward : transition.Forward, page);
        }
    }

    /// <summary>The way a page is turned.</summary>
    [Flags]
    public enum PageOrientation
    {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = 5,
        PortraitDown = 9,
        LandscapeLeft = 18,
        LandscapeRight = 34,
    }

    /// <summary>The ways a page may be turned.</summary>
    public enum SupportedPageOrientation
    {
        Portrait = 1,
        Landscape = 2,
        PortraitOrLandscape = 3,
    }

    /// <summary>The arguments of OrientationChanged.</summary>
    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation)
        {
            this.Orientation = orientation;
        }

        public PageOrientation Orientation { get; }
    }

    /// <summary>The arguments of Obscured: whether the lock screen obscures the app.</summary>
    public sealed class ObscuredEventArgs : EventArgs
    {
        internal ObscuredEventArgs(bool isLocked)
        {
            this.IsLocked = isLocked;
        }

        public bool IsLocked { get; }
    }
}
