/*
 * Tracks pending contact authorization requests as alert facades, at most one per partner name,
 * and fans changes out to registered callbacks. The list is loaded lazily from the alerts facade
 * on first use and then updated by IncomingAlert events and RemoveContactRequest. Subscribers
 * register through GetAuthorizationRequestAlerts and unregister by disposing the handle it
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvotra.Common;
using Microsoft.Phone.Reactive;
using Cyvotra.Services.Events;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Implementation
{
  public sealed class AlertService : IAlertService
  {
    private readonly IAlertsFacade alertsFacade;

    private List<IAlertFacade> alerts;

    private List<IAlertFacade> Alerts
    {
      get
      {
        // Built on first access; a partner name seen again is skipped, so alerts from A, B, A give
        // a list of A and B with count 2.
        if (alerts == null)
        {
          alerts = new List<IAlertFacade>();

          foreach (var alertFacade in alertsFacade.GetAuthorizationRequestAlerts())
          {
            if (alerts.All(a => a.PartnerName != alertFacade.PartnerName))
              alerts.Add(alertFacade);
          }
        }

        return alerts;
      }
    }

    private readonly ThreadSafeHashSet<Action<ContactRequest>> newContactRequestActions = new ThreadSafeHashSet<Action<ContactRequest>>();
    private readonly ThreadSafeHashSet<Action<string>> removeContactRequestActions = new ThreadSafeHashSet<Action<string>>();

    private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("AlertService");

    private DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

    public AlertService(IAlertsFacade alertsFacade)
    {
      this.alertsFacade = alertsFacade;

      this.alertsFacade.IncomingAlert += AlertsFacade_IncomingAlert;
      this.delegatedDisposables.Add(() => this.alertsFacade.IncomingAlert -= AlertsFacade_IncomingAlert);
    }

    public IDisposable GetAuthorizationRequestAlerts(Action<List<ContactRequest>> existingContactRequestsAction, 
      Action<ContactRequest> newContactRequestAction, 
      Action<string> removeContactRequestAction)
    {
      VerifyArgument.IsNotNull(newContactRequestAction, "newContactRequestAction");
      VerifyArgument.IsNotNull(removeContactRequestAction, "removeContactRequestAction");

      // Existing requests are delivered at once as a snapshot before the new callbacks are
      // registered.
      existingContactRequestsAction(Alerts.Select(a => new ContactRequest { CyvotraName = a.PartnerName, TimeStamp = a.TimeStamp }).ToList());

      this.newContactRequestActions.Add(newContactRequestAction);
      this.removeContactRequestActions.Add(removeContactRequestAction);

      // Disposing the returned handle unregisters both callbacks.
      return Disposable.Create(() =>
        {
          this.newContactRequestActions.Remove(newContactRequestAction);
          this.removeContactRequestActions.Remove(removeContactRequestAction);
        });
    }

    public int NumberOfActiveContactRequests
    {
      get { return this.Alerts.Count; }
    }

    public bool IsWaitingForRequestAuthorization(string cyvotraName)
    {
      return this.Alerts.Any(a => a.PartnerName == cyvotraName);
    }

    public void RemoveContactRequest(string cyvotraName)
    {
      // SingleOrDefault is enough because the list never holds two alerts with the same partner
      // name.
      var alert = this.Alerts.SingleOrDefault(a => a.PartnerName == cyvotraName);

      if (alert != null)
      {
        this.alertsFacade.DeleteAlert(alert);
        this.Alerts.Remove(alert);
      }

      // Removal callbacks run even when no matching alert was found.
      foreach (var removeContactRequestAction in this.removeContactRequestActions.ToReadOnlyCollection())
        removeContactRequestAction(cyvotraName);
    }

    public void Dispose()
    {
      if (this.disposeGuard.CanDispose)
        this.delegatedDisposables.Dispose();
    }
    private void AlertsFacade_IncomingAlert(object sender, IncomingAlertEventArgs args)
    {
      // An alert for a partner already listed is ignored and no callbacks run.
      if (Alerts.All(a => a.PartnerName != args.Alert.PartnerName))
      {
        Alerts.Add(args.Alert);

        foreach (var newContactRequestAction in this.newContactRequestActions.ToReadOnlyCollection())
          newContactRequestAction(new ContactRequest { CyvotraName = args.Alert.PartnerName, TimeStamp = args.Alert.TimeStamp });
      }
    }
  }
}
