/*
 * Wraps one library alert, copying its object id, partner name and timestamp once in the
 * constructor; only Delete acts on the live alert.
 */
using System;
using ComSkyLib;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
    public class AlertFacade : IAlertFacade
    {
        private readonly Alert alert;
        private string partnerName;
        private DateTime timeStamp;
        private uint alertOid;

        public AlertFacade(Alert alert)
        {
            this.alert = alert;
            alertOid = this.alert.GetObjectID();
            partnerName = alert.PartnerName;
            // Later changes to the alert are not reflected in these cached values, including the
            // converted timestamp.
            timeStamp = alert.Timestamp.UnixTimestampToDateTime();
        }

        public uint AlertOid
        {
            get { return alertOid; }
        }

        public string PartnerName
        {
            get { return partnerName; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
        }

        public void Delete()
        {
            alert.Delete();
        }
    }
}
