/*
 * Turns SkyLib lookups into facade objects and plain dictionaries. The lookup methods share one
 * pattern: on success they wrap the found object; if the lookup fails while skyLibService reports
 * an invalid state, they return a do-nothing Null facade; otherwise they throw ArgumentException.
 * GetDisplayNameForPstnContact follows a similar three-way fallback but returns strings. The ISO
 * methods zip SkyLib's parallel output arrays into dictionaries keyed by code.
 */
namespace Cyvotra.Services.Facades
{
    using System;
    using System.Collections.Generic;
    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;
    using Cyvotra.Services.Model;
    using ComSkyLib;
    using Cyvotra.Services.Implementation;

    public sealed class ContactsFacade : IContactsFacade
    {
        private readonly SkyLib skyLib;
        private ISkyLibService skyLibService;

        public ContactsFacade(ISkyLibService skyLibService)
        {
            VerifyArgument.IsNotNull(skyLibService, "skyLibService");
            this.skyLibService = skyLibService;
            // Needs the concrete SkyLibService: any other ISkyLibService implementation makes this
            // cast throw InvalidCastException.
            this.skyLib = ((SkyLibService)skyLibService).SkyLib;
        }

        public uint GetHardwiredContactGroup(ContactGroupFacade.Type type)
        {
            // The conversion goes by number, so it relies on ContactGroupFacade.Type matching
            // ContactGroup.TYPE.
            return skyLib.GetHardwiredContactGroup((ContactGroup.TYPE)type);
        }

        public IContactGroupFacade GetContactGroup(uint contactGroupId)
        {
            DebugHelper.TraceEnter();

            IContactGroupFacade wrapper;
            // A fresh instance is passed by ref for SkyLib to fill in. It is only wrapped when the
            // call returns true.
            var contactGroup = new ContactGroup();

            if (skyLib.GetContactGroup(contactGroupId, ref contactGroup))
            {
                wrapper = new ContactGroupFacade(contactGroup);
            }
            else if (!skyLibService.IsValidState)
            {
                //The SkyLib is in a non-valid state, return a 'do nothing' contact group
                wrapper = new NullContactGroupFacade();
            }
            else
            {
                // A missing id while SkyLib is valid counts as a caller error, not as an empty
                // result.
                throw new ArgumentException("ContactGroupId not found.");
            }

            DebugHelper.TraceExit();
            return wrapper;
        }

        public IContactFacade GetContact(uint id)
        {
            DebugHelper.TraceEnter();

            IContactFacade wrapper;
            var contact = new Contact();

            if (skyLib.GetContact(id, ref contact))
            {
                wrapper = new ContactFacade(contact);
            }
            else if (!skyLibService.IsValidState)
            {
                //The SkyLib is in a non-valid state, return a 'do nothing' contact
                wrapper = new NullContactFacade();
            }
            else
            {
                throw new ArgumentException("Contact id not found.");
            }


            DebugHelper.TraceExit();
            return wrapper;
        }

        public IContactFacade GetContact(string id)
        {
            DebugHelper.TraceEnter();

            IContactFacade wrapper;
            var contact = new Contact();

            // Same three outcomes as the uint overload. Here the missing id is put into the
            // exception message.
            if (skyLib.GetContact(id, ref contact))
            {
                wrapper = new ContactFacade(contact);
            }
            else if (!skyLibService.IsValidState)
            {
                //The SkyLib is in a non-valid state, return a 'do nothing' contact
                wrapper = new NullContactFacade();
            }
            else
            {
                throw new ArgumentException("Contact id '" + id + "' was not found.");
            }

            DebugHelper.TraceExit();
            return wrapper;
        }

        public Dictionary<string, string> GetISOLanguageInfo()
        {
            DebugHelper.TraceEnter();
            
            string[] ISOLangCodes;
            string[] ISOLangFullnames;
            skyLib.GetISOLanguageInfo(out ISOLangCodes, out ISOLangFullnames);

            var languages = new Dictionary<string, string>();
            // Assumes both arrays have the same length and order. For example, codes ["en","de"]
            // and names ["English","German"] give {en: English, de: German}. A repeated code makes
            // Add throw ArgumentException.
            for (int i = 0; i < ISOLangCodes.Length; i++)
            {
                languages.Add(ISOLangCodes[i], ISOLangFullnames[i]);
            }

            DebugHelper.TraceExit();

            return languages;
        }

        public Dictionary<string, CountryInfo> GetISOCountryInfo()
        {
            DebugHelper.TraceEnter();

            string[] ISOCountryCodes;
            string[] ISOCountryNames;
            uint[] ISODiallingPrefixes;
            string[] ISOCountryCheckRegExps;
            skyLib.GetISOCountryInfo(out ISOCountryCodes, out ISOCountryNames, out ISODiallingPrefixes,
                                     out ISOCountryCheckRegExps);

            var countries = new Dictionary<string, CountryInfo>();
            for (int i = 0; i < ISOCountryCodes.Length; i++)
            {
                // Uses the same index into all three arrays, so a code array longer than the
                // others throws IndexOutOfRangeException.
                countries.Add(
                    ISOCountryCodes[i],
                    new CountryInfo
                        {
                            CountryName = ISOCountryNames[i],
                            DiallingPrefix = ISODiallingPrefixes[i]
                        });
            }

            DebugHelper.TraceExit();

            return countries;
        }

        public ContactType GetContactType(string id)
        {
            // The numeric value from SkyLib is cast directly, so ContactType must use the same
            // numbers.
            return (ContactType)skyLib.GetContactType(id);
        }

        public string GetDisplayNameForPstnContact(string id)
        { 
            var contact = new Contact();
            uint contactId;

            // If a contact is found, its display name is returned. If SkyLib is invalid, an empty
            // string is returned. Otherwise the number itself is returned unchanged, so an unknown
            // number still has something to display.
            if (skyLib.FindContactByPstnNumber(id, ref contact, out contactId))
            {
                return contact.Displayname;
            }
            else if (!skyLibService.IsValidState)
            {
                return string.Empty;
            }

            return id;
        }
    }
}
