/*
 * Wraps a SkyLib ContactGroup and re-raises its change notifications as ContactGroupChanged, with
 * the changed contact object's id. The constructor subscribes to the group's ChangeEvent and
 * queues the matching unsubscribe in delegatedDisposables, which runs only when Dispose gets past
 * disposeGuard. GetContacts passes straight through to the wrapped group.
 */
namespace Cyvotra.Services.Facades
{
    using System;
    using Cyvotra.Common;
    using Cyvotra.Events;
    using Cyvotra.Services.Interfaces;
    using ComSkyLib;

    public sealed class ContactGroupFacade : IContactGroupFacade
    {
        /// <summary>
        /// Dispose checks CanDispose on this guard before running the queued cleanup.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactGroupFacade");
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        private readonly ContactGroup contactGroup;

        /// <summary>
        /// Starts as a no-op handler that callers cannot remove, so the field is never null and
        /// ContactGroup_Changed can invoke it without a null check.
        /// </summary>
        private EventHandler<ContactObjectChangedEventArgs> contactGroupChanged = (a, b) => { /* ignore event */ };
        
        public enum Type
        {
            /// <summary>
            /// ContactsFacade.GetHardwiredContactGroup casts these values straight to
            /// ContactGroup.TYPE, so each number must equal the matching SkyLib value.
            /// </summary>
            AllKnownContacts = 1,
            AllBuddies = 2,
            CyvotraBuddies = 3,
            CyvotraOutBuddies = 4,
            OnlineBuddies = 5,
            UnknownOrPendingAuthorizationBuddies = 6,
            RecentlyContactedContacts = 7,
            ContactsWaitingMyAuthorization = 8,
            ContactsAuthorizedByMe = 9,
            ContactsBlockedByMe = 10,
            UngroupedBuddies = 11,
            CustomGroup = 12,
            ProposedSharedGroup = 13,
            SharedGroup = 14,
            ExternalContacts = 15,
            XmppContacts = 16
        };

        public ContactGroupFacade(ContactGroup contactGroup)
        {
            VerifyArgument.IsNotNull(contactGroup, "contactGroup");
            this.contactGroup = contactGroup;
            this.contactGroup.ChangeEvent += ContactGroup_Changed;
            // Until Dispose runs this unsubscribe, the ContactGroup keeps a reference to this
            // facade and keeps calling ContactGroup_Changed.
            delegatedDisposables.Add(()=>this.contactGroup.ChangeEvent -= ContactGroup_Changed);
        }

        public event EventHandler<ContactObjectChangedEventArgs> ContactGroupChanged
        {
            add
            {
                // Lock-free add: build the combined delegate from a snapshot, and CompareExchange
                // stores it only if the field still holds that snapshot. If another thread changed
                // the field first, the returned value becomes the new snapshot and the loop
                // retries, so no concurrent add or remove is lost.
                EventHandler<ContactObjectChangedEventArgs> snapshot = contactGroupChanged;
                EventHandler<ContactObjectChangedEventArgs> desired, original;
                do
                {
                    original = snapshot;
                    desired = (EventHandler<ContactObjectChangedEventArgs>) Delegate.Combine(original, value);
                    snapshot = System.Threading.Interlocked.CompareExchange(ref contactGroupChanged, desired, original);
                } while (snapshot != original);
            }
            remove
            {
                EventHandler<ContactObjectChangedEventArgs> snapshot = contactGroupChanged;
                EventHandler<ContactObjectChangedEventArgs> desired, original;
                do
                {
                    original = snapshot;
                    // Same retry loop as add. Removing a handler that was never added leaves the
                    // delegate as it was, and the exchange still succeeds.
                    desired = (EventHandler<ContactObjectChangedEventArgs>) Delegate.Remove(original, value);
                    snapshot = System.Threading.Interlocked.CompareExchange(ref contactGroupChanged, desired, original);
                } while (snapshot != original);
            }
        }

        public uint[] GetContacts()
        {
            uint[] contacts = null;
            contactGroup.GetContacts(out contacts);
            return contacts;
        }

        public void Dispose()
        {
            DebugHelper.TraceEnter();

            if (disposeGuard.CanDispose)
            {
                delegatedDisposables.Dispose();
            }

            DebugHelper.TraceExit();
        }

        private void ContactGroup_Changed(ContactGroup sender, ContactGroup.OnChangeEventArgs e)
        {
            try
            {
                // The facade, not the SkyLib group, is passed as sender.
                contactGroupChanged(
                    this, 
                    new ContactObjectChangedEventArgs { ContactObjectId = e.contactObjectID });
            }
            catch (Exception ex)
            {
                // The exception is logged here and then rethrown, so it still reaches the SkyLib
                // event dispatch.
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(ex);
                throw;
            }
        }
    }
}
