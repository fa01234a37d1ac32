/*
 * Declares a contact search query builder. Terms are added with AddStrTerm and AddEmailTerm,
 * joined with AddOr, checked with IsValid and sent with Submit. Status changes and new results
 * arrive through the two events, and GetResults returns the results as uints.
 */
using System;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Events;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates all search features.
    /// </summary>
    public interface IContactSearchFacade
    {
        event EventHandler ContactSearchStatusChangedEvent;
        event EventHandler<ContactSearchNewResultEventArgs> ContactSearchNewResultEvent;

        ContactSearchStatus ContactSearchStatus { get; }

        bool AddStrTerm(ContactSearchProperty searchProperty, string str);

        bool AddEmailTerm(string str);

        void AddOr();

        bool IsValid();

        void Submit();

        uint[] GetResults();

        int GetHashCode();

        void Dispose();

        #region PERSISTENT SEARCH

        /// <summary>
        /// These two calls bracket a search object that is kept across searches.
        /// </summary>
        void InitializeSearchObject();

        void FinalizeSearchObject();

        #endregion
    }
}
