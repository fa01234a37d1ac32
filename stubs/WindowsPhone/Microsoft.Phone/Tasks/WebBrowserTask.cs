// Stand-in for Microsoft.Phone.Tasks.WebBrowserTask: the host is told which page the phone's browser would open.
namespace Microsoft.Phone.Tasks
{
    using System;
    using WindowsPhone;

    /// <summary>
    /// Launches the web browser at a page.
    /// </summary>
    public sealed class WebBrowserTask
    {
        /// <summary>
        /// Gets or sets the page to open.
        /// </summary>
        public Uri Uri { get; set; }

        /// <summary>
        /// Shows the page: the host is told "WebBrowserTask URI".
        /// </summary>
        public void Show()
        {
            PhoneStandIn.TaskShown("WebBrowserTask " + this.Uri);
        }
    }
}
