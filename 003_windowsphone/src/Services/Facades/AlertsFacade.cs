/*
 * Lists authorization-request alerts from the library and raises IncomingAlert when a new one
 * arrives. The constructor subscribes to the library's incoming-alert event and registers the
 * matching unsubscribe, so Dispose detaches it. Both paths resolve object ids to Alert objects
 * through GetAlert and wrap each one in an AlertFacade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComSkyLib;
using Cyvotra.Common;
using Cyvotra.Services.Events;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
    public sealed class AlertsFacade : IAlertsFacade
    {
        private readonly SkyLib skyLib;

        /// <summary>
        /// Initialized with an empty delegate so it can be raised without a null check.
        /// </summary>
        public event EventHandler<IncomingAlertEventArgs> IncomingAlert = delegate { };
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("AlertsFacade");
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();

        public AlertsFacade(ISkyLibService skyLibService)
        {
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");

            skyLib = ((Implementation.SkyLibService)skyLibService).SkyLib;
            skyLib.IncomingAlertEvent += SkyLibIncomingAlertEvent;
            delegatedDisposables.Add(() => skyLib.IncomingAlertEvent -= SkyLibIncomingAlertEvent);
        }

        public List<IAlertFacade> GetAuthorizationRequestAlerts()
        {
            uint[] oidArray;

            // Only AUTHREQ alerts are requested; a false return from the library throws instead of
            // yielding an empty list.
            if (!skyLib.GetRecentAlertsOfType(
                30,
                0,
                new[] { (uint) Alert.TYPE.AUTHREQ },
                out oidArray))
            {
                throw new InvalidOperationException("Could not get alerts.");
            }

            // Each id is resolved through GetAlert, so a single id that cannot be loaded makes the
            // whole call throw.
            return oidArray.Select(oid => new AlertFacade(GetAlert(oid)) as IAlertFacade).ToList();
        }

        public void DeleteAlert(IAlertFacade alert)
        {
            alert.Delete();
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (disposeGuard.CanDispose)
            {
                delegatedDisposables.Dispose();
            }
        }

        #endregion

        #region Event Raising
        private void SkyLibIncomingAlertEvent(SkyLib sender, SkyLib.OnIncomingAlertEventArgs e)
        {
            try
            {
                Alert alert = GetAlert(e.alertObjectID);
                // Alerts of other types are ignored, so only authorization requests reach
                // IncomingAlert subscribers.
                if (alert.MessageType == Alert.TYPE.AUTHREQ)
                {
                    AlertFacade facade = new AlertFacade(alert);
                    IncomingAlert(this, new IncomingAlertEventArgs { Alert = facade });
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so it still reaches the library's event
                // dispatch.
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
        }
        #endregion

        private Alert GetAlert(uint alertOid)
        {
            // The library fills this empty Alert through the ref parameter; a false return throws
            // with the id in the message.
            Alert alert = new Alert();
            if (!skyLib.GetAlert(alertOid, ref alert))
            {
                throw new InvalidOperationException(String.Format("Could not get alert with Oid = {0}.", alertOid));
            }
            return alert;
        }
    }
}
