/*
 * Reads and writes the user idle detection mode of the current phone application service behind
 * the IPhoneApplicationService interface.
 */
using Microsoft.Phone.Shell;

using Cyvotra.Model;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    /// <summary>
    /// A facade for PhoneApplicationService.
    /// </summary>
    public sealed class PhoneApplicationServiceFacade : IPhoneApplicationService
    {
        /// <summary>
        /// Each get and set goes to PhoneApplicationService.Current at the time of the call;
        /// nothing is cached.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode
        {
            get { return PhoneApplicationService.Current.UserIdleDetectionMode; }
            set { PhoneApplicationService.Current.UserIdleDetectionMode = value; }
        }
    }
}
