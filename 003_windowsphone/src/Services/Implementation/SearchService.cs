/*
 * Runs a contact directory search for one text value across full name, email and four phone
 * fields, joined by OR terms on a shared contact search facade. Results arrive as facade events.
 * Each new result becomes the contact's identity string and is passed to the match callback. A
 * status of Extendable, Finished or Failed finalizes the search object and calls the completion
 * callback. The callbacks live in fields, so a new search replaces the previous search's
 * callbacks. The handlers are attached once in the constructor and removed on Dispose.
 */
using System;

using Microsoft.Phone.Reactive;

using Cyvotra.Common;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Events;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public sealed class SearchService : ISearchService, IDisposable
    {
        /// <summary>
        /// Dispose detaches the facade handlers only when this guard's CanDispose allows it.
        /// </summary>
        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard(typeof(SearchService).Name);

        private Action<string> foundContactAction;
        private Action searchCompletedAction;
        private IContactsFacade contactsFacade;
        private IContactSearchFacade contactSearchFacade;
        
        public SearchService(IContactsFacade contactsFacade, IContactSearchFacade contactSearchFacade)
        {
            VerifyArgument.IsNotNull(contactsFacade, "contactsFacade");
            VerifyArgument.IsNotNull(contactSearchFacade, "contactSearchFacade");

            this.contactsFacade = contactsFacade;
            this.contactSearchFacade = contactSearchFacade;

            InitializeEventHandlers();
        }

        public IDisposable SearchDirectory(string value, Action<string> matchFound, Action searchComplete)
        {
            DebugHelper.TraceEnter();

            VerifyArgument.IsNotNullOrEmpty(value, "value");
            VerifyArgument.IsNotNull(matchFound, "matchFound");
            VerifyArgument.IsNotNull(searchComplete, "searchComplete");

            foundContactAction = matchFound;
            searchCompletedAction = searchComplete;

            // A fresh SkyLib search object has to exist before any term is added.
            contactSearchFacade.InitializeSearchObject();
            contactSearchFacade.AddStrTerm(ContactSearchProperty.FullName, value);
            contactSearchFacade.AddOr();
            contactSearchFacade.AddEmailTerm(value);
            contactSearchFacade.AddOr();
            contactSearchFacade.AddStrTerm(ContactSearchProperty.PhoneHome, value);
            contactSearchFacade.AddOr();
            contactSearchFacade.AddStrTerm(ContactSearchProperty.PhoneMobile, value);
            contactSearchFacade.AddOr();
            contactSearchFacade.AddStrTerm(ContactSearchProperty.PhoneOffice, value);
            contactSearchFacade.AddOr();
            contactSearchFacade.AddStrTerm(ContactSearchProperty.PhonePSTN, value);

            // An invalid query is never submitted.
            if (contactSearchFacade.IsValid())
            {
                contactSearchFacade.Submit();
            }

            DebugHelper.TraceExit();

            // Disposing the returned object only clears the callbacks and does not stop the
            // search. Later events find null callbacks and skip the invocation.
            return Disposable.Create(() =>
            {
                foundContactAction = null;
                searchCompletedAction = null;
            });
        }

        public void Dispose()
        {
            if (disposeGuard.CanDispose)
            {
                contactSearchFacade.ContactSearchStatusChangedEvent -= ContactSearchFacade_ContactSearchStatusChangedEvent;
                contactSearchFacade.ContactSearchNewResultEvent -= ContactSearchFacade_ContactSearchNewResultEvent;
            }
        }

        private void InitializeEventHandlers()
        {
            contactSearchFacade.ContactSearchStatusChangedEvent += ContactSearchFacade_ContactSearchStatusChangedEvent;
            contactSearchFacade.ContactSearchNewResultEvent += ContactSearchFacade_ContactSearchNewResultEvent;
        }

        private void ContactSearchFacade_ContactSearchNewResultEvent(object sender, ContactSearchNewResultEventArgs e)
        {
            // The contact is looked up and its identity read even after the callback was cleared;
            // only the invocation is skipped.
            var contactFacade = contactsFacade.GetContact(e.ContactOid);

            var searchMatch = contactFacade.GetIdentity();
            if (foundContactAction != null)
            {
                foundContactAction(searchMatch);    
            }
        }

        private void ContactSearchFacade_ContactSearchStatusChangedEvent(object sender, EventArgs e)
        {
            // The cast relies on ContactSearchFacade raising this event with itself as sender;
            // another IContactSearchFacade implementation would throw here.
            var searchStatus = ((ContactSearchFacade)sender).ContactSearchStatus;
            switch (searchStatus)
            {
                // Construction and Pending mean the search is still running, so they are ignored.
                // Any status without a case throws.
                case ContactSearchStatus.Construction:
                case ContactSearchStatus.Pending:
                    break;

                case ContactSearchStatus.Extendable:
                case ContactSearchStatus.Finished:
                case ContactSearchStatus.Failed:
                    // The search object is released before the completion callback runs.
                    contactSearchFacade.FinalizeSearchObject();

                    if (searchCompletedAction != null)
                    {
                        searchCompletedAction();
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
