using System.Collections.Generic;
using Cyvotra.Services.Events;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Alerts are pulled with GetAuthorizationRequestAlerts or pushed through IncomingAlert;
    /// DeleteAlert takes one of those facades.
    /// </summary>
    public interface IAlertsFacade
    {
        /// <summary>
        /// Gets the authorization request alerts.
        /// </summary>
        List<IAlertFacade> GetAuthorizationRequestAlerts();

        /// <summary>
        /// Occurs when incoming alert received.
        /// </summary>
        event System.EventHandler<IncomingAlertEventArgs> IncomingAlert;

        /// <summary>
        /// Deletes the alert.
        /// </summary>
        /// <param name="alert">The alert.</param>
        void DeleteAlert(IAlertFacade alert);
    }
}
