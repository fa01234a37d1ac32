using System;
using System.Collections.Generic;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Interfaces
{
    public interface IAlertService
    {
        /// <summary>
        /// The current requests arrive as a list, later ones one at a time, and removals by string
        /// name. The returned handle is the subscription.
        /// </summary>
        IDisposable GetAuthorizationRequestAlerts(Action<List<ContactRequest>> existingContactRequestsAction, Action<ContactRequest> newContactRequestAction, Action<string> removeContactRequestAction);

        /// <summary>
        /// Gets the total number of active contact requests.
        /// </summary>
        int NumberOfActiveContactRequests { get; }

        /// <summary>
        /// Checks whether an authorization request is waiting for a particular contact.
        /// </summary>
        /// <param name="cyvotraName">Contact id.</param>
        /// <returns>true, if authorization request is waiting otherwise false.</returns>
        bool IsWaitingForRequestAuthorization(string cyvotraName);

        /// <summary>
        /// Removes a contact request.
        /// </summary>
        /// <param name="cyvotraName">Cyvotra name of the contact request that should be removed.</param>
        void RemoveContactRequest(string cyvotraName);
    }
}
