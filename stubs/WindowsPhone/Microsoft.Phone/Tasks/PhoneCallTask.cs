// Stand-in for Microsoft.Phone.Tasks.PhoneCallTask: the host is told which number the phone's dialer would call.
namespace Microsoft.Phone.Tasks
{
    using WindowsPhone;

    /// <summary>
    /// Launches the phone's own dialer with a number.
    /// </summary>
    public sealed class PhoneCallTask
    {
        /// <summary>
        /// Gets or sets the number to call.
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Shows the dialer: the host is told "PhoneCallTask NUMBER".
        /// </summary>
        public void Show()
        {
            PhoneStandIn.TaskShown("PhoneCallTask " + this.PhoneNumber);
        }
    }
}
