/*
 * No-op alert service: it reports no contact requests, never invokes the supplied callbacks,
 * returns an empty disposable from the subscription, and throws NotSupportedException if a request
 * removal is attempted.
 */
using System;
using System.Collections.Generic;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;
using Microsoft.Phone.Reactive;

namespace Cyvotra.Services.Stubs
{
    public class AlertServiceStub : IAlertService
    {
        public IDisposable GetAuthorizationRequestAlerts(Action<List<ContactRequest>> existingContactRequestsAction,
                                        Action<ContactRequest> newContactRequestAction,
                                        Action<string> removeContactRequestAction)
        {
            return Disposable.Empty;
        }

        public int NumberOfActiveContactRequests
        {
            get { return 0; }
        }

        public bool IsWaitingForRequestAuthorization(string cyvotraName)
        {
            // Every name reports false, consistent with the zero request count.
            return false;
        }

        public void RemoveContactRequest(string cyvotraName)
        {
            throw new NotSupportedException();
        }
    }
}
