using System;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// One alert; Delete is its only mutating member, and AlertOid identifies it.
    /// </summary>
    public interface IAlertFacade
    {
        /// <summary>
        /// Gets the name of the partner.
        /// </summary>
        string PartnerName { get; }

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        DateTime TimeStamp { get; }

        /// <summary>
        /// Gets the alert OID.
        /// </summary>
        uint AlertOid { get; }

        /// <summary>
        /// Deletes this alert.
        /// </summary>
        void Delete();
    }
}
