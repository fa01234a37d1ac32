using System;
using Microsoft.Phone.Tasks;

namespace Cyvotra
{
    /// <summary>
    /// A helper class to the WebBrowser.
    /// <para/>
    /// A must read:
    /// <para/>
    /// IMPORTANT! 
    /// Each call to this method should call it while having !CommonAppOperations.IsExternalNavigationAllowed!. Failure to comply with this will probably lead to 
    /// 'Application has stopped unexpectedly'!!
    /// </summary>
    public static class WebBrowserHelper
    {
        /// <summary>
        /// Trying to open an URI in the WebBrowser (ignores URIs without the url scheme, in that case it appends http, if that still fails it returns false as well).
        /// </summary>
        /// <param name="link">The URI to be opened.</param>
        /// <returns>True if url was opened, False if not (A task was opened already).</returns>
        public static bool TryNavigateTo(string link)
        {
            var uri = null as Uri;
            // A string with no scheme does not parse as an absolute URI, so a second attempt
            // prefixes http; a bare host name then succeeds.
            if (!Uri.TryCreate(link, UriKind.Absolute, out uri))
            {
                if (!Uri.TryCreate("http://" + link, UriKind.Absolute, out uri))
                {
                    // Both parses failed, so no browser is shown and IsExternalNavigationAllowed
                    // is left as it was.
                    return false;
                }
            }
            return TryNavigateTo(uri);
        }

        /// <summary>
        /// Trying to open an URI in the WebBrowser.
        /// </summary>
        /// <param name="link">The URI to be opened.</param>
        /// <returns>True if url was opened, False if not (A task was opened already).</returns>
        public static bool TryNavigateTo(Uri link)
        {
            // A false flag makes every call return false without showing anything, until something
            // else sets the flag back to true.
            if (!CommonAppOperations.IsExternalNavigationAllowed)
            {
                return false;
            }

            var task = new WebBrowserTask { Uri = link };
            task.Show();
            // Cleared only after Show, so a failed parse or a refused call never uses up the
            // permission.
            CommonAppOperations.IsExternalNavigationAllowed = false;
            return true;
        }
    }
}
