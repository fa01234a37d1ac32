using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Cyvotra.Resources;

namespace Cyvotra.Common
{
    /// <summary>
    /// Utility methods for page layout.
    /// </summary>
    public static class PageLayoutUtils
    {
        /// <summary>
        /// Gets the width of the screen.
        /// </summary>
        /// <value>The width of the screen.</value>
        public static double ScreenWidth
        {
            // The host content size does not swap with the page orientation.
            // GetPageTransformedRect does the swapping.
            get { return Application.Current.Host.Content.ActualWidth; }
        }

        /// <summary>
        /// Gets the height of the screen.
        /// </summary>
        /// <value>The height of the screen.</value>
        public static double ScreenHeight
        {
            get { return Application.Current.Host.Content.ActualHeight; }
        }

        /// <summary>
        /// Gets a value indicating whether the application is in landscape.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is landscape; otherwise, <c>false</c>.
        /// </value>
        public static bool IsLandscape
        {
            get
            {
                var pageOrientation = GetPageOrientation();
                return IsOrientationInLandscape(pageOrientation);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the application is in portrait.
        /// </summary>
        /// <value><c>true</c> if this instance is portrait; otherwise, <c>false</c>.</value>
        public static bool IsPortrait
        {
            get
            {
                var pageOrientation = GetPageOrientation();
                return IsOrientationInPortrait(pageOrientation);
            }
        }

        /// <summary>
        /// Determines whether the specified page orientation is in landscape or not.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>True or false.</returns>
        public static bool IsLandscapeMode(this PhoneApplicationPage page)
        {
            return IsOrientationInLandscape(page.Orientation);
        }

        /// <summary>
        /// Determines whether the specified page orientation is in portrait or not.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>True or false.</returns>
        public static bool IsPortraitMode(this PhoneApplicationPage page)
        {
            return IsOrientationInPortrait(page.Orientation);
        }

        /// <summary>
        /// Determines whether the specified orientation is in landscape or not.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <returns>True or false.</returns>
        public static bool IsOrientationInLandscape(PageOrientation orientation)
        {
            // Only these three values count. Any other value, None included, is not landscape.
            switch (orientation)
            {
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeLeft:
                case PageOrientation.LandscapeRight:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Determines whether the specified orientation is in portrait or not.
        /// </summary>
        /// <param name="orientation">The orientation.</param>
        /// <returns>True or false.</returns>
        public static bool IsOrientationInPortrait(PageOrientation orientation)
        {
            switch (orientation)
            {
                case PageOrientation.Portrait:
                case PageOrientation.PortraitUp:
                case PageOrientation.PortraitDown:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the page orientation.
        /// </summary>
        /// <returns>Orientation of the page.</returns>
        public static PageOrientation GetPageOrientation()
        {
            // None is returned before the root frame or a page exists, for example during startup.
            // None is neither landscape nor portrait, so IsLandscape and IsPortrait are both false
            // then.
            var frame = Application.Current.RootVisual as PhoneApplicationFrame;
            if (frame == null)
            {
                return PageOrientation.None;
            }

            var page = frame.Content as PhoneApplicationPage;
            return page != null ? page.Orientation : PageOrientation.None;
        }

        /// <summary>
        /// Gets the transformed rectangle of the page. To determine the available drawing area
        /// on a landscape orientation, reverse the width and height properties in this rectangle.
        /// </summary>
        /// <returns>Transformed rectangle</returns>
        public static Rect GetPageTransformedRect()
        {
            var isLandscape = IsLandscape;
            // In landscape width and height trade places. For example, 480 x 800 host content
            // gives an 800 x 480 rectangle.
            return new Rect(0, 0, isLandscape ? ScreenHeight : ScreenWidth, isLandscape ? ScreenWidth : ScreenHeight);
        }

        /// <summary>
        /// Sets the application bar opacity based on menu visibility.
        /// </summary>
        /// <param name="applicationBar">The application bar.</param>
        /// <param name="isMenuVisible">Whether the application bar menu is visible.</param>
        public static void SetApplicationBarOpacity(ApplicationBar applicationBar, bool isMenuVisible)
        {
            // A page without an application bar is left as it is.
            if (applicationBar == null)
            {
                return;
            }

            // The opacity depends only on the menu being visible. The two values come from the
            // app's GlobalStrings resources.
            applicationBar.Opacity = isMenuVisible ? GlobalStrings.FullOpacityForApplicationBar : GlobalStrings.ThreeFourthsOpacityForApplicationBar;
        }
    }
}
