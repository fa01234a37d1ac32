/*
 * Starts a delayed slide-in transition on the last child of every non-empty Grid directly inside a
 * panel; other children and nested grids are left alone.
 */
using System;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Cyvotra.Common
{
    public static class CyvotraAnimations
    {
        #region Text Animation
        public static void TextSlideAnimation(Panel panel, SwipeDirection direction)
        {
            VerifyArgument.IsNotNull(panel, "panel");

            foreach(var item in panel.Children)
            {
                if(item is Grid && (item as Grid).Children.Count > 0)
                {
                    // Left gives a left fade-in; any other SwipeDirection value gives the right
                    // fade-in.
                    var currentInTransition = new SlideTransition
                    {
                        Mode = direction == SwipeDirection.Left ? SlideTransitionMode.SlideLeftFadeIn : SlideTransitionMode.SlideRightFadeIn
                    };

                    var transitionElement = (item as Grid).Children.Last();

                    var transition = currentInTransition.GetTransition(transitionElement);

                    // Each transition starts 200 ms later, not at once; GetTransition may return
                    // null, which is checked when the delay ends.
                    DispatcherHelper.RunDelayedOnUIThread(() =>
                    {
                        if (transition != null)
                        {
                            transition.Begin();
                        }
                    }, TimeSpan.FromMilliseconds(200));
                }
            }
        }
        #endregion
    }
}
