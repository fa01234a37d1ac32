using System;
using System.Linq;
using System.Windows.Controls;

namespace Cyvotra.Common
{
    public static class PageExtensions
    {
        /// <summary>
        /// Removes the back history of if its source path starts with specified path.
        /// </summary>
        /// <param name="currentPage">Page instance.</param>
        /// <param name="navigatedFromPathStartsWith">The navigated from path should start with.</param>
        /// <returns>If back entry removed - true, otherwise - false</returns>
        public static bool RemoveBackEntryIfNavigatedFrom(this Page currentPage, string navigatedFromPathStartsWith)
        {
            VerifyArgument.IsNotNull(currentPage);
            VerifyArgument.IsNotNullOrEmpty(navigatedFromPathStartsWith);
            // Only the newest back entry is checked, by prefix match; older entries are never
            // removed here.
            var backEntry = currentPage.NavigationService.BackStack.FirstOrDefault();
            if (backEntry != null && backEntry.Source.ToString().StartsWith(navigatedFromPathStartsWith))
            {
                currentPage.NavigationService.RemoveBackEntry();
                return true;
            }
            return false;
        }
    }
}
