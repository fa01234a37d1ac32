/*
 * Declares lookups across all contacts: a contact by numeric or string id, hardwired groups by
 * type, groups by id, contact type, PSTN display names, and the ISO language and country tables.
 */
using System.Collections.Generic;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates all contacts features.
    /// </summary>
    public interface IContactsFacade
    {
        /// <summary>
        /// Returns a group id, which GetContactGroup turns into a group facade.
        /// </summary>
        uint GetHardwiredContactGroup(ContactGroupFacade.Type type);

        IContactGroupFacade GetContactGroup(uint contactGroupId);

        IContactFacade GetContact(uint id);

        IContactFacade GetContact(string id);

        Dictionary<string, string> GetISOLanguageInfo();

        Dictionary<string, CountryInfo> GetISOCountryInfo();

        ContactType GetContactType(string id);

        string GetDisplayNameForPstnContact(string id);
    }
}
