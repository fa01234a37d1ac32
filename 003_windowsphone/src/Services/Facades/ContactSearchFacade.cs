/*
 * Wraps a SkyLib contact search object and the facade events built on top of it.
 * InitializeSearchObject creates the object and attaches two SkyLib handlers. After that, callers
 * add string, email and OR terms, check validity, submit, and read the status or results. The
 * SkyLib status-change and new-result callbacks are re-raised as this facade's own events, with
 * the facade as sender. FinalizeSearchObject or Dispose detaches those handlers and releases the
 * object. Every member that touches the search object needs InitializeSearchObject to have run
 * first.
 */
using System;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Interfaces;

using Cyvotra.Services.Events;
using Cyvotra.Services.Implementation;
using ComSkyLib;
using Cyvotra.Common;

namespace Cyvotra.Services.Facades
{
    public sealed class ContactSearchFacade : IContactSearchFacade, IDisposable
    {
        private readonly SkyLib skyLib;

        /// <summary>
        /// Null until InitializeSearchObject runs. The term, submit, result, status and hash
        /// members all dereference it without a check.
        /// </summary>
        private ContactSearch contactSearch;

        public event EventHandler ContactSearchStatusChangedEvent
        {
            add { OnContactSearchStatusChangedEvent += value; }
            remove { OnContactSearchStatusChangedEvent -= value; }
        }

        public event EventHandler<ContactSearchNewResultEventArgs> ContactSearchNewResultEvent
        {
            add { OnContactSearchNewResultEvent += value; }
            remove { OnContactSearchNewResultEvent -= value; }
        }

        /// <summary>
        /// Both backing delegates start as empty delegates, so the handlers below can raise them
        /// without a null check even when nobody has subscribed.
        /// </summary>
        private EventHandler OnContactSearchStatusChangedEvent = delegate { };
        private EventHandler<ContactSearchNewResultEventArgs> OnContactSearchNewResultEvent = delegate { };

        public ContactSearchFacade(ISkyLibService skyLibService)
        {
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");

            // The cast needs the concrete SkyLibService; any other ISkyLibService implementation
            // makes this constructor throw InvalidCastException.
            skyLib = ((SkyLibService)skyLibService).SkyLib;
        }

        public bool AddStrTerm(ContactSearchProperty searchProperty, string str)
        {
            // Maps the facade's property enum onto a SkyLib property key, for example PhoneMobile
            // to CONTACT_PHONE_MOBILE. Any enum value without a case throws.
            PROPKEY propertyKey;
            switch (searchProperty)
            {
                case ContactSearchProperty.FullName:
                    propertyKey = PROPKEY.CONTACT_FULLNAME;
                    break;

                case ContactSearchProperty.PhoneHome:
                    propertyKey = PROPKEY.CONTACT_PHONE_HOME;
                    break;

                case ContactSearchProperty.PhoneMobile:
                    propertyKey = PROPKEY.CONTACT_PHONE_MOBILE;
                    break;

                case ContactSearchProperty.PhoneOffice:
                    propertyKey = PROPKEY.CONTACT_PHONE_OFFICE;
                    break;

                case ContactSearchProperty.PhonePSTN:
                    propertyKey = PROPKEY.CONTACT_PSTNNUMBER;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("property");
            }

            // Every string term is added with the CONTAINS_WORD_PREFIXES condition, and SkyLib's
            // return value is passed back unchanged.
            return contactSearch.AddStrTerm(propertyKey, ContactSearch.CONDITION.CONTAINS_WORD_PREFIXES, str);
        }

        public bool AddEmailTerm(string str)
        {
            return contactSearch.AddEmailTerm(str);
        }

        /// <summary>
        /// SearchService places this call between each pair of terms, so the same value can match
        /// any of the listed fields.
        /// </summary>
        public void AddOr()
        {
            contactSearch.AddOr();
        }

        public bool IsValid()
        {
            return contactSearch.IsValid();
        }

        public void Submit()
        {
            contactSearch.Submit();
        }

        public uint[] GetResults()
        {
            // SkyLib fills the array through the out parameter. The local starts as null and is
            // returned however SkyLib leaves it.
            uint[] results = null;
            contactSearch.GetResults(out results);
            return results;
        }

        public ContactSearchStatus ContactSearchStatus
        {
            // A direct numeric cast, so the facade enum and the SkyLib status values must keep
            // matching numbers.
            get { return (ContactSearchStatus)contactSearch.Status; }
        }

        public override int GetHashCode()
        {
            // Uses the SkyLib object ID of the current search object as the hash code.
            return (int)contactSearch.GetObjectID();
        }

        /// <summary>
        /// Releases the current search object and detaches both handlers. It does nothing when no
        /// search object was ever created.
        /// </summary>
        public void Dispose()
        {
            DebugHelper.TraceEnter();

            if (contactSearch != null)
            {
                contactSearch.Release();
                contactSearch.PropertyChangeEvent -= ContactSearch_PropertyChangeEvent;
                contactSearch.NewResultEvent -= ContactSearch_NewResultEvent;
            }

            DebugHelper.TraceExit();
        }

        public void InitializeSearchObject()
        {
            // Both handlers are attached before SkyLib receives the object by ref in
            // CreateContactSearch.
            contactSearch = new ContactSearch();
            contactSearch.PropertyChangeEvent += ContactSearch_PropertyChangeEvent;
            contactSearch.NewResultEvent += ContactSearch_NewResultEvent;
            skyLib.CreateContactSearch(ref contactSearch);
        }

        /// <summary>
        /// Detaches both handlers and then releases the object. SearchService calls this once a
        /// search reaches Extendable, Finished or Failed. The field keeps its reference afterwards.
        /// </summary>
        public void FinalizeSearchObject()
        {
            if (contactSearch != null)
            {
                contactSearch.PropertyChangeEvent -= ContactSearch_PropertyChangeEvent;
                contactSearch.NewResultEvent -= ContactSearch_NewResultEvent;
                contactSearch.Release();
            }
        }

        private void ContactSearch_PropertyChangeEvent(ObjectInterface sender, ObjectInterface.OnPropertyChangeEventArgs e)
        {
            DebugHelper.TraceEnter();

            try
            {
                // Only a change of the search status property is forwarded; other property changes
                // are ignored. Subscribers read the new value through ContactSearchStatus.
                if (e.propKey == PROPKEY.CONTACTSEARCH_STATUS)
                {
                    OnContactSearchStatusChangedEvent(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and then rethrown, so the SkyLib event source still sees
                // the failure.
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(exception);
                throw;
            }

            DebugHelper.TraceExit();
        }

        private void ContactSearch_NewResultEvent(ContactSearch sender, ContactSearch.OnNewResultEventArgs e)
        {
            DebugHelper.TraceEnter();

            try
            {
                // Copies the SkyLib contact object ID into the facade's own event args. As with
                // the status event, this facade is the sender.
                var args = new ContactSearchNewResultEventArgs(e.contactObjectID);
                OnContactSearchNewResultEvent(this, args);
            }
            catch (Exception exception)
            {
                ExceptionLogger.Instance.LogExceptionInSkyLibEventHandler(exception);
                throw;
            }

            DebugHelper.TraceExit();
        }
    }
}
