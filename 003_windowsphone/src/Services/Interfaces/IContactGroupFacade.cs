using System;
using Cyvotra.Events;

namespace Cyvotra.Services.Interfaces
{
    ///<summary>
    /// Encapsulates all contact groups
    ///</summary>
    public interface IContactGroupFacade
    {
        event EventHandler<ContactObjectChangedEventArgs> ContactGroupChanged;        

        /// <summary>
        /// Contact ids as uint, for IContactsFacade.GetContact(uint).
        /// </summary>
        uint[] GetContacts();
    }
}
