/*
 * Event data for one new contact search result. It keeps the found contact's oid in a readonly
 * field and exposes it through a getter.
 */
using System;

namespace Cyvotra.Services.Events
{
    public sealed class ContactSearchNewResultEventArgs : EventArgs
    {
        private readonly uint contactOid;

        public uint ContactOid
        {
            get { return contactOid; }
        }

        public ContactSearchNewResultEventArgs(uint contactOid)
        {
            this.contactOid = contactOid;
        }
    }
}
