/*
 * Keeps a cache of contact facades, keyed both by identity string and by numeric object id, and
 * turns facade group and property events into callbacks for subscribers. Every per-contact query
 * goes through SafeGetContact, which returns the cached facade or fetches it from IContactsFacade,
 * caches it and hooks its property-changed event. StartAsyncLoad must run before
 * GetContactListAsync or GetExistingContacts, because it fetches the four hardwired groups and
 * subscribes to their change events. Most Get...Async methods call their action once with the
 * current value, store it in a subscriber set and return an IDisposable that removes it. Dispose
 * unhooks the group handlers first, then disposes the cached contacts and the groups.
 */
using System;
using System.Collections.Generic;
using Microsoft.Phone.Reactive; //for Disposables
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Media;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;
using Availability = Cyvotra.Services.Interfaces.Availability;
using IContactFacade = Cyvotra.Services.Interfaces.IContactFacade;

namespace Cyvotra.Services.Implementation
{
    /// <summary>
    /// Group setup is deferred from the constructor to StartAsyncLoad. The two lookup maps are only
    /// changed under allCyvotraBuddiesLockObject, while subscriber lists live in ThreadSafeHashSet
    /// instances or in per-identity dictionaries of them.
    /// </summary>
    public sealed class ContactsService : IContactsService, IAsyncLoadStarter, IDisposable
    {
        ///////////////////////////////////////////
        // INITIALIZERS
        ///////////////////////////////////////////

        public ContactsService(IContactsFacade contactsFacade)
        {
            // The facade is checked before it is stored, because every lookup, group fetch and ISO
            // table below goes through it.
            VerifyArgument.IsNotNull(contactsFacade, "contactsFacade");
            this.contactsFacade = contactsFacade;
        }

        public void Dispose()
        {
            // Teardown is gated by the dispose guard, so the three steps below run as one unit.
            if (disposeGuard.CanDispose)
            {
                // delegatedDisposables.Dispose() must be called before DisposeAllContacts vor VSD thread safety
                delegatedDisposables.Dispose();
                // Contacts are disposed before their groups; the cache dictionaries keep their
                // entries afterwards.
                DisposeAllContacts();
                DisposeAllContactGroups();
            }
        }

        ///////////////////////////////////////////
        // ADD/REMOVE CONTACTS
        ///////////////////////////////////////////

        public void AddCyvotraOutContact(string phoneNumber, string displayName, ContactPhoneNumberType numberType)
        {
            // SafeGetContact caches the contact under the phone number if it is new, so later
            // calls with the same number reuse this facade.
            IContactFacade hit = SafeGetContact(phoneNumber);
            hit.DisplayName = displayName;
            hit.PhoneNumberType = numberType;
            hit.SetBuddyStatus(true);
        }

        public void UpdateCyvotraOutContact(string contactId, string newPhoneNumber, string displayName, ContactPhoneNumberType numberType)
        {
            // The whole update holds the cache lock so the remove and add cannot interleave with
            // another cache change; SafeGetContact and SafeRemoveExistingContact take the same
            // lock again, which C# lock allows on the owning thread.
            lock (allCyvotraBuddiesLockObject)
            {
                // Example: contactId "+111" and newPhoneNumber "+222", with "+111" cached, takes
                // this branch and moves the contact to "+222". Equal numbers, or an uncached
                // contactId, go to the else branch, which only writes name and type on contactId.
                if (contactId != newPhoneNumber && allCyvotraBuddies.ContainsKey(contactId))
                {
                    IContactFacade contactToRemove = SafeGetContact(contactId);
                    IContactFacade contactToAdd = SafeGetContact(newPhoneNumber);
                    // The new contact becomes a buddy before it receives the old contact's local
                    // data and the new name and type.
                    contactToAdd.SetBuddyStatus(true);
                    contactToAdd.CopyLocalDataFrom(contactToRemove.ObjectId);
                    contactToAdd.DisplayName = displayName;
                    contactToAdd.PhoneNumberType = numberType;
                    // The old contact loses buddy status first, then leaves the cache, which also
                    // detaches its property-changed handler.
                    contactToRemove.SetBuddyStatus(false);
                    SafeRemoveExistingContact(contactId);
                }
                else
                {
                    IContactFacade hit = SafeGetContact(contactId);
                    hit.DisplayName = displayName;
                    hit.PhoneNumberType = numberType;
                }
            }
        }

        /// <summary>
        /// Fetches and caches the contact if it is not yet known.
        /// </summary>
        public ContactPhoneNumberType GetPhoneNumberType(string contactId)
        {
            IContactFacade hit = SafeGetContact(contactId);
            return hit.PhoneNumberType;
        }

        ///////////////////////////////////////////
        // CONTACTS CONCERNING YOU
        ///////////////////////////////////////////

        public IDisposable GetContactListAsync(ContactListType listType, Action<string> newAction, Action<string> removedAction)
        {
            // Both callbacks are required, since each list subscription registers an added and a
            // removed action as a pair.
            VerifyArgument.IsNotNull(newAction, "newAction");
            VerifyArgument.IsNotNull(removedAction, "removedAction");
           
            switch (listType)
            {
                case ContactListType.All:
                    return GetAllContacts(newAction, removedAction);
                case ContactListType.Online:
                    return GetOnlineContacts(newAction, removedAction);
                case ContactListType.WaitingForAuthorization:
                    return GetContactsWaitingForAuthorization(newAction, removedAction);
                case ContactListType.Blocked:
                    return GetBlockedContacts(newAction, removedAction);

                default:
                    // Unknown enum values get a no-op handle instead of an exception, so callers
                    // can always dispose the result.
                    return Disposable.Empty; // Invalid enum - ignore
            }
        }

        /// <summary>
        /// Returns a one-time snapshot of identities in the chosen hardwired group; the group
        /// fields are set by StartAsyncLoad and are null before it.
        /// </summary>
        public List<string> GetExistingContacts(ContactListType listType)
        {
            List<string> result = new List<string>();

            uint[] group;
            switch (listType)
            {
                case ContactListType.All:
                    group = this.allBuddiesGroup.GetContacts();
                    break;
                case ContactListType.Online:
                    group = this.onlineBuddiesGroup.GetContacts();
                    break;
                case ContactListType.WaitingForAuthorization:
                    group = this.waitingForAuthorizationBuddiesGroup.GetContacts();
                    break;
                case ContactListType.Blocked:
                    group = this.blockedBuddiesGroup.GetContacts();
                    break;

                default:
                    // An unknown list type yields an empty list rather than an error.
                    return result; // Invalid enum 
            }

            foreach (uint oid in group)
            {
                // Each object id is resolved through the uint overload, which caches any contact
                // not seen before under its identity.
                IContactFacade c = SafeGetContact(oid);
                string id = c.GetIdentity();
                result.Add(id);
            }

            return result;
        }

        ///////////////////////////////////////////
        // ACTION ON CONTACTS
        ///////////////////////////////////////////

        public string GetCyvotraIdentity(string id)
        {
            // Unlike the neighbouring getters this one does not validate id before the lookup.
            return SafeGetContact(id).GetIdentity();
        }

        public string GetDisplayName(string id)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            return this.SafeGetContact(id).DisplayName;
        }

        public IDisposable GetDisplayNameAsync(string id, Action<string> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            // The action is called synchronously with the current name before it is registered;
            // later calls come only from OnContactPropertyChanged.
            action.Invoke(this.GetDisplayName(id));
            this.displayNameActionsForContact.GetOrCreate(id).Add(action);
            // Disposing removes this one action from the contact's set and drops the set once it
            // is empty.
            return Disposable.Create(() => this.displayNameActionsForContact.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public IDisposable GetAllDisplayNamesAsync(Action<string, string> action)
        {
            VerifyArgument.IsNotNull(action, "action");
            
            // No initial call is made here; subscribers receive (identity, new name) only when a
            // cached contact reports a DisplayName change.
            this.displayNameActionsForAllContacts.Add(action);
            return Disposable.Create(() => this.displayNameActionsForAllContacts.Remove(action));
        }

        public string GetMoodMessage(string id)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            return SafeGetContact(id).MoodText;
        }

        public IDisposable GetMoodMessageAsync(string id, Action<string> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            // Same pattern as the display name: current mood first, then registration for MoodText
            // changes.
            action.Invoke(this.GetMoodMessage(id));
            this.moodMessageActionsForContact.GetOrCreate(id).Add(action);
            return Disposable.Create(() => this.moodMessageActionsForContact.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public string GetPhoneNumber(string id)
        {
            IContactFacade c;
            // Reads only the cache and never fetches, so an identity not yet looked up gives an
            // empty string instead of a number.
            if (!this.allCyvotraBuddies.TryGetValue(id, out c))
            {
                return string.Empty;
            }

            return c.PstnNumber;
        }

        public bool GetVideoCapable(string id)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            // Any status other than NoCapability counts as video capable here, whereas change
            // notifications report true only for CapabilityExists.
            return this.SafeGetContact(id).GetCapabilityStatus(ContactFacade.Capability.Video, false) != ContactFacade.CapabilityStatus.NoCapability;
        }

        public IDisposable GetVideoCapableAsync(string id, Action<bool> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            // Later updates arrive on Capabilities changes through OnContactPropertyChanged.
            action.Invoke(this.GetVideoCapable(id));
            this.videoCapableActionsForContact.GetOrCreate(id).Add(action);
            return Disposable.Create(() => this.videoCapableActionsForContact.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public IDisposable GetAvatarImagesAsync(string id, Action<AvatarImages> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");
            
            // The action receives an AvatarImages object built from this service and the id, not
            // raw bytes; each change notification builds a new one.
            action.Invoke(new AvatarImages(this, id));
            this.avatarImageActionsForContact.GetOrCreate(id).Add(action);
            return Disposable.Create(() => this.avatarImageActionsForContact.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public bool IsContactKnownToService(string id)
        {
            // A null id short-circuits to false; otherwise IsBuddy runs, which caches the contact
            // as a side effect even when it is not a buddy.
            return id != null && this.IsBuddy(id);
        }

        public bool IsPstnContact(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            // The null checks in these membership helpers only matter if the facade lookup returns
            // null; membership is read live from the facade each call.
            return c != null && c.Type == ContactType.Pstn;
        }

        public bool IsBlockedContact(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            return c != null && c.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.ContactsBlockedByMe);
        }

        public bool IsBuddy(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            return c != null && c.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.AllBuddies);
        }

        public bool IsWaitingForAuthorizationByMe(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            return c != null && c.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.ContactsWaitingMyAuthorization);
        }

        public bool IsWaitingForAuthorizationByOther(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            return c != null && c.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.UnknownOrPendingAuthorizationBuddies);
        }

        public void SendContactRequest(string id, string message)
        {
            IContactFacade c = this.SafeGetContact(id);
            if (c != null)
            {
                // The contact is made a buddy before the authorization request is sent with the
                // message.
                c.SetBuddyStatus(true);
                c.SendAuthRequest(message);
            }
        }

        public ContactType GetContactType(string contactId)
        {
            // These two calls bypass the cache and ask the facade directly.
            return contactsFacade.GetContactType(contactId);
        }

        public string GetDisplayNameForPstnContact(string contactId)
        {
            return contactsFacade.GetDisplayNameForPstnContact(contactId);
        }

        public ImageSource GetSmallAvatarImage(string id)
        {
            IContactFacade contact = SafeGetContact(id);

            byte[] data = contact.AvatarImage;
            // A null conversion result, from missing or unreadable bytes, switches to the bundled
            // 62x62 default below.
            ImageSource source = ImageUtility.ConvertByteArrayToImage(data);

            if (source == null)
            {
                source = GetDefaultSmallAvatar(contact);
            }

            return source;
        }

        public ImageSource GetLargeOrDefaultAvatarImage(string id)
        {
            ImageSource image;
            if (!this.TryGetLargeAvatarImage(id, out image))
            {
                // Reached only when neither the profile attachment nor the regular avatar bytes
                // produced an image.
                IContactFacade contact = SafeGetContact(id);
                image = GetDefaultLargeAvatar(contact);
            }

            return image;
        }

        public bool TryGetLargeAvatarImage(string contactId, out ImageSource avatar)
        {
            IContactFacade contact = SafeGetContact(contactId);
            // The large avatar is looked up first as a profile attachment; if that returns null
            // the regular avatar bytes are used instead.
            byte[] data = GetLargeAvatar(contact) ?? contact.AvatarImage;
            ImageSource source = ImageUtility.ConvertByteArrayToImage(data);
            // False with a null out value means neither source converted;
            // GetLargeOrDefaultAvatarImage then picks a bundled default.
            if (source == null)
            {
                avatar = null;
                return false;
            }

            avatar = source;
            return true;
        }

        public Gender GetGender(string id)
        {
            IContactFacade contact = SafeGetContact(id);

            // The facade stores gender as a number; any value other than 1 or 2, including 0, maps
            // to Unknown.
            switch (contact.Gender)
            {
                case 1: // MALE
                    return Gender.Male;
                case 2: // FEMALE
                    return Gender.Female;
                default:
                    return Gender.Unknown;
            }
        }

        public Availability GetAvailability(string id)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");

            IContactFacade c = this.SafeGetContact(id);
            // Facade availability is translated through AvailabilityFromFacade, the same mapping
            // used for change notifications.
            return AvailabilityFromFacade(c.Availability);
        }

        public IDisposable GetAvailabilityAsync(string id, Action<Availability> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            // Current availability first, then registration; updates come from Availability
            // changes.
            action.Invoke(this.GetAvailability(id));
            this.availabilityActionsForContact.GetOrCreate(id).Add(action);
            return Disposable.Create(() => this.availabilityActionsForContact.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public string GetAboutMe(string id)
        {
            return SafeGetContact(id).About;
        }

        public string GetCity(string id)
        {
            return SafeGetContact(id).City;
        }

        public string GetCountry(string id)
        {
            IContactFacade contact = this.SafeGetContact(id);

            // A missing or empty country code returns null without loading the ISO table.
            if (string.IsNullOrEmpty(contact.Country))
            {
                return null;
            }

            Dictionary<string, CountryInfo> countryInfo = this.contactsFacade.GetISOCountryInfo();
            // The table is keyed by lower-case code, so a stored "US" is looked up as "us"; a code
            // absent from the table also returns null.
            if (countryInfo.ContainsKey(contact.Country.ToLower()))
            {
                return countryInfo[contact.Country.ToLower()].CountryName;
            }

            return null;
        }

        public string GetState(string id)
        {
            return SafeGetContact(id).Province;
        }

        public string[] GetLanguages(string id)
        {
            IContactFacade contact = this.SafeGetContact(id);
            Dictionary<string, string> languageInfo = this.contactsFacade.GetISOLanguageInfo();

            if (!string.IsNullOrEmpty(contact.Languages))
            {
                // Languages holds space-separated codes; for "en fr xx" with only "en" and "fr" in
                // the table the result has two names and "xx" is dropped. Empty tokens from double
                // spaces are dropped the same way.
                return contact.Languages.Split(' ').Where(x => languageInfo.ContainsKey(x)).Select(x => languageInfo[x]).ToArray();
            }

            return new string[0];
        }

        public string GetMobile(string id)
        {
            return SafeGetContact(id).PhoneMobile;
        }

        public string GetHome(string id)
        {
            return SafeGetContact(id).PhoneHome;
        }

        public string GetOffice(string id)
        {
            return SafeGetContact(id).PhoneOffice;
        }

        public string GetHomePage(string id)
        {
            return SafeGetContact(id).Homepage;
        }

        public void StartAsyncLoad()
        {
            // The body is wrapped in startAsyncLoad's ExecuteOnce and does three steps in order:
            // fetch the four hardwired groups, attach handlers, then record the matching detach
            // delegates.
            this.startAsyncLoad.ExecuteOnce(
                () =>
                {
                    uint group = this.contactsFacade.GetHardwiredContactGroup(ContactGroupFacade.Type.AllBuddies);
                    this.allBuddiesGroup = this.contactsFacade.GetContactGroup(group);
                    group = this.contactsFacade.GetHardwiredContactGroup(ContactGroupFacade.Type.OnlineBuddies);
                    this.onlineBuddiesGroup = this.contactsFacade.GetContactGroup(group);
                    group = this.contactsFacade.GetHardwiredContactGroup(ContactGroupFacade.Type.ContactsWaitingMyAuthorization);
                    this.waitingForAuthorizationBuddiesGroup = this.contactsFacade.GetContactGroup(group);
                    group = this.contactsFacade.GetHardwiredContactGroup(ContactGroupFacade.Type.ContactsBlockedByMe);
                    this.blockedBuddiesGroup = this.contactsFacade.GetContactGroup(group);

                    // Each group's change event drives the added/removed callbacks registered
                    // through GetContactListAsync.
                    this.allBuddiesGroup.ContactGroupChanged += this.OnAllBuddiesChanged;
                    this.onlineBuddiesGroup.ContactGroupChanged += this.OnOnlineBuddiesChanged;
                    this.waitingForAuthorizationBuddiesGroup.ContactGroupChanged += this.OnWaitingForAuthorizationBuddiesChanged;
                    this.blockedBuddiesGroup.ContactGroupChanged += this.OnBlockedBuddiesChanged;

                    // These delegates read the group fields when Dispose runs them, which happens
                    // before contacts and groups are disposed.
                    this.delegatedDisposables.Add(() => this.allBuddiesGroup.ContactGroupChanged -= this.OnAllBuddiesChanged);
                    this.delegatedDisposables.Add(() => this.onlineBuddiesGroup.ContactGroupChanged -= this.OnOnlineBuddiesChanged);
                    this.delegatedDisposables.Add(() => this.waitingForAuthorizationBuddiesGroup.ContactGroupChanged -= this.OnWaitingForAuthorizationBuddiesChanged);
                    this.delegatedDisposables.Add(() => this.blockedBuddiesGroup.ContactGroupChanged -= this.OnBlockedBuddiesChanged);
                });
        }

        /// <summary>
        /// Gets the contacts date of birth, in case it's missing on the phone it returns null
        /// </summary>
        public DateTime? GetDateOfBirth(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            // The birthday number is read as digits in year-first form; fewer than 8 characters,
            // such as "0" for an unset value, returns null.
            string birthday = c.Birthday.ToString();

            if (birthday.Length < 8)
            {
                return null;
            }

            // Example: 19850314 gives year "1985", then "03" and "14" from offsets 4 and 6.
            string year = birthday.Substring(0, 4);
            string day = birthday.Substring(4, 2);
            string month = birthday.Substring(6, 2);

            int yearInt = int.Parse(year);
            // The value from offset 4 is used as the month and the one from offset 6 as the day,
            // so 19850314 becomes 14 March 1985.
            int monthInt = int.Parse(day);
            int dayInt = int.Parse(month);

            DateTime? dateOfBirth = new DateTime(yearInt, monthInt, dayInt);

            return dateOfBirth;
        }

        ///////////////////////////////////////////
        // ACTIONS FOR YOUR CONTACTS
        ///////////////////////////////////////////

        public IDisposable AcceptContactRequest(string id, Action<string> requestCompletedAction)
        {
            // The callback joins the all-buddies added set, so until disposed it fires for every
            // contact added to that list, not only this one; it is registered before the status
            // change so an immediate group event reaches it.
            this.allBuddiesNewActions.Add(requestCompletedAction);
            IContactFacade c = this.SafeGetContact(id);
            c.SetBuddyStatus(true);
            return Disposable.Create(() => this.allBuddiesNewActions.Remove(requestCompletedAction));
        }

        public void RejectContactRequest(string id)
        {
            IContactFacade c = this.SafeGetContact(id);
            // Only the pending request is ignored; the contact stays cached.
            c.IgnoreAuthRequest();
        }

        public void BlockContact(string id)
        {
            IContactFacade c = SafeGetContact(id);
            // Order: mark blocked, drop buddy status, remove from the cache, then tell all-buddies
            // removed subscribers directly instead of waiting for a group event.
            c.SetBlocked(true);
            c.SetBuddyStatus(false);
            SafeRemoveExistingContact(id);
            this.allBuddiesRemovedActions.ToReadOnlyCollection().ForEach(action => action(id));
        }

        public void UnblockContact(string id)
        {
            // Nothing happens unless the contact is currently in the blocked group.
            if (this.IsBlockedContact(id))
            {
                IContactFacade c = this.SafeGetContact(id);
                c.SetBlocked(false);
                c.SetBuddyStatus(true);
                // The contact is put back in the cache if absent, before all-buddies added
                // subscribers are told.
                this.SafeUpdateExistingContact(c, id);
                this.allBuddiesNewActions.ToReadOnlyCollection().ForEach(action => action(id));
            }
        }

        public void RemoveContact(string id)
        {
            // Like BlockContact without the block flag: buddy status dropped, cache entry removed,
            // removed subscribers notified.
            IContactFacade c = SafeGetContact(id);
            c.SetBuddyStatus(false);
            SafeRemoveExistingContact(id);
            this.allBuddiesRemovedActions.ToReadOnlyCollection().ForEach(action => action(id));
        }

        /// <summary>
        /// Calls the action whenever a tracked property of the contact changes
        /// </summary>
        public IDisposable ObserveContactPropertyChanged(string id, Action<ContactPropertyKind> action)
        {
            // No initial call is made; the action fires only from ContactPropertyChanged for
            // tracked parts of this identity.
            this.contactPropertyChangedActions.GetOrCreate(id).Add(action);
            return Disposable.Create(() => this.contactPropertyChangedActions.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public DateTime GetAuthReqMessageTimeStamp(string id)
        {
            return SafeGetContact(id).GetAuthReqMessageTimeStamp();
        }

        public string GetAuthReqMessage(string id)
        {
            return SafeGetContact(id).GetAuthReqMessage();
        }

        ///////////////////////////////////////////
        // PRIVATE HELPERS
        ///////////////////////////////////////////

        private static Availability AvailabilityFromFacade(ContactFacade.ContactAvailability availability)
        {
            // Maps facade availability to the service enum; the out-calling state becomes Empty
            // and any value not listed becomes Offline.
            switch (availability)
            {
                case ContactFacade.ContactAvailability.Online:
                    return Availability.Online;
                case ContactFacade.ContactAvailability.Away:
                    return Availability.Away;
                case ContactFacade.ContactAvailability.DoNotDisturb:
                    return Availability.DoNotDisturb;
                case ContactFacade.ContactAvailability.CyvotraOut:
                    return Availability.Empty;
                case ContactFacade.ContactAvailability.PendingAuthorization:
                    return Availability.PendingAuthorization;
                default:
                    return Availability.Offline;
            }
        }

        private IDisposable GetAllContacts(Action<string> newAction, Action<string> removedAction)
        {
            // This check needs StartAsyncLoad to have run, since the group field is only assigned
            // there.
            VerifyInvariant.IsNotNull(
                this.allBuddiesGroup,
                "allBuddiesGroup is null");

            // The added and removed actions are kept in separate sets and the returned handle
            // removes both together.
            this.allBuddiesNewActions.Add(newAction);
            this.allBuddiesRemovedActions.Add(removedAction);
            return Disposable.Create(
                () =>
                {
                    this.allBuddiesNewActions.Remove(newAction);
                    this.allBuddiesRemovedActions.Remove(removedAction);
                });
        }

        private IDisposable GetOnlineContacts(Action<string> newAction, Action<string> removedAction)
        {
            // Same registration pattern for the online list, fed by OnOnlineBuddiesChanged.
            VerifyInvariant.IsNotNull(
                this.onlineBuddiesGroup,
                "onlineBuddiesGroup is null");

            this.onlineBuddiesNewActions.Add(newAction);
            this.onlineBuddiesRemovedActions.Add(removedAction);
            return Disposable.Create(
                () =>
                {
                    this.onlineBuddiesNewActions.Remove(newAction);
                    this.onlineBuddiesRemovedActions.Remove(removedAction);
                });
        }

        private IDisposable GetContactsWaitingForAuthorization(Action<string> newAction, Action<string> removedAction)
        {
            // Same pattern for contacts waiting for my authorization.
            VerifyInvariant.IsNotNull(
                this.waitingForAuthorizationBuddiesGroup,
                "waitingForAuthorizationBuddiesGroup is null");

            this.waitingForAuthorizationBuddiesNewActions.Add(newAction);
            this.waitingForAuthorizationBuddiesRemovedActions.Add(removedAction);
            return Disposable.Create(
                () =>
                {
                    this.waitingForAuthorizationBuddiesNewActions.Remove(newAction);
                    this.waitingForAuthorizationBuddiesRemovedActions.Remove(removedAction);
                });
        }

        private IDisposable GetBlockedContacts(Action<string> newAction, Action<string> removedAction)
        {
            // Same pattern for blocked contacts.
            VerifyInvariant.IsNotNull(
                this.blockedBuddiesGroup,
                "blockedBuddiesGroup is null");

            this.blockedBuddiesNewActions.Add(newAction);
            this.blockedBuddiesRemovedActions.Add(removedAction);
            return Disposable.Create(
                () =>
                {
                    this.blockedBuddiesNewActions.Remove(newAction);
                    this.blockedBuddiesRemovedActions.Remove(removedAction);
                });
        }

        /// <summary>
        /// The event carries only an object id and not whether it joined or left, so current
        /// membership is re-read to decide between added and removed subscribers.
        /// </summary>
        private void OnOnlineBuddiesChanged(object sender, Cyvotra.Events.ContactObjectChangedEventArgs e)
        {
            var contact = this.SafeGetContact(e.ContactObjectId);
            bool isMember = contact.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.OnlineBuddies);
            string contactId = contact.GetIdentity();

            if (isMember)
            {
                // Callbacks run over the read-only collection taken from the set, not over the set
                // itself.
                this.onlineBuddiesNewActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
            else
            {
                this.onlineBuddiesRemovedActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
        }

        private void OnWaitingForAuthorizationBuddiesChanged(object sender, Cyvotra.Events.ContactObjectChangedEventArgs e)
        {
            var contact = this.SafeGetContact(e.ContactObjectId);
            // Membership in ContactsWaitingMyAuthorization decides which subscriber set runs.
            bool isMember = contact.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.ContactsWaitingMyAuthorization);
            string contactId = contact.GetIdentity();

            if (isMember)
            {
                this.waitingForAuthorizationBuddiesNewActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
            else
            {
                this.waitingForAuthorizationBuddiesRemovedActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
        }

        private void OnBlockedBuddiesChanged(object sender, Cyvotra.Events.ContactObjectChangedEventArgs e)
        {
            var contact = this.SafeGetContact(e.ContactObjectId);
            // Membership in ContactsBlockedByMe decides which subscriber set runs; the cache is
            // left unchanged here.
            bool isMember = contact.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.ContactsBlockedByMe);
            string contactId = contact.GetIdentity();

            if (isMember)
            {
                this.blockedBuddiesNewActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
            else
            {
                this.blockedBuddiesRemovedActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
        }

        /// <summary>
        /// Adds only when the identity is absent, so an existing cached facade is never replaced
        /// and the property-changed handler is attached once per cached entry.
        /// </summary>
        private void SafeUpdateExistingContact(IContactFacade contact, string contactId)
        {
            lock (allCyvotraBuddiesLockObject)
            {
                if (!this.allCyvotraBuddies.ContainsKey(contactId))
                {
                    contact.ContactPropertyChanged += OnContactPropertyChanged;
                    this.allCyvotraBuddies.Add(
                        contactId, 
                        contact);
                    // The reverse map is filled alongside the main one so the uint overload of
                    // SafeGetContact finds this entry; Add throws ArgumentException if this Oid is
                    // already mapped.
                    this.oidIdentityMap.Add(
                        contact.Oid, 
                        contactId);
                }
            }
        }

        private void SafeRemoveExistingContact(string id)
        {
            lock (allCyvotraBuddiesLockObject)
            {
                if (this.allCyvotraBuddies.ContainsKey(id))
                {
                    // The handler is detached before removal so the dropped facade no longer
                    // raises notifications into this service.
                    this.allCyvotraBuddies[id].ContactPropertyChanged -= OnContactPropertyChanged;
                    this.allCyvotraBuddies.Remove(id);
                    // The reverse map is searched linearly for the identity because it is keyed by
                    // object id.
                    foreach (var oidIdentityPair in this.oidIdentityMap)
                    {
                        if (oidIdentityPair.Value == id)
                        {
                            this.oidIdentityMap.Remove(oidIdentityPair.Key);
                            // The break is required: removing from a Dictionary while enumerating
                            // it would make the next MoveNext throw InvalidOperationException.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On a miss the facade fetch runs inside the lock and the result is cached under the id
        /// the caller passed.
        /// </summary>
        private IContactFacade SafeGetContact(string contactId)
        {
            lock (allCyvotraBuddiesLockObject)
            {
                if (this.allCyvotraBuddies.ContainsKey(contactId))
                {
                    return this.allCyvotraBuddies[contactId];
                }

                // Every public per-contact getter reaches the facade only through this path, so
                // the first query for an id fills the cache.
                IContactFacade contact = this.contactsFacade.GetContact(contactId);
                this.SafeUpdateExistingContact(contact, contactId);
                return contact;
            }
        }

        /// <summary>
        /// Object ids resolve through oidIdentityMap to the identity key, then to the cached
        /// facade.
        /// </summary>
        private IContactFacade SafeGetContact(uint id)
        {
            lock (this.allCyvotraBuddiesLockObject)
            {
                if (this.oidIdentityMap.ContainsKey(id))
                {
                    return this.allCyvotraBuddies[this.oidIdentityMap[id]];
                }

                // On a miss the contact is fetched by object id and cached under its own reported
                // identity.
                IContactFacade contact = this.contactsFacade.GetContact(id);
                this.SafeUpdateExistingContact(contact, contact.GetIdentity());
                return contact;
            }
        }

        /// <summary>
        /// A contact counts as added only if it is in AllBuddies and not blocked; otherwise it is
        /// removed from the cache and reported as removed. Example: a buddy that gets blocked but
        /// stays in AllBuddies is treated as a removal.
        /// </summary>
        private void OnAllBuddiesChanged(object sender, Cyvotra.Events.ContactObjectChangedEventArgs e)
        {
            var contact = this.SafeGetContact(e.ContactObjectId);
            bool isMember = contact.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.AllBuddies);
            bool isBlocked = contact.IsMemberOfHardwiredGroup(ContactGroupFacade.Type.ContactsBlockedByMe);
            string contactId = contact.GetIdentity();

            if (isMember && !isBlocked)
            {
                this.allBuddiesNewActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
            else
            {
                this.SafeRemoveExistingContact(contactId);
                this.allBuddiesRemovedActions.ToReadOnlyCollection().ForEach(action => action(contactId));
            }
        }

        /// <remarks>
        /// This is just a large switch statement, more or less
        /// </remarks>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is just a large switch statement, more or less")]
        private void OnContactPropertyChanged(object sender, Cyvotra.Events.ContactsPropertyChangedEventArgs e)
        {
            // The cast holds because this handler is only attached to IContactFacade instances in
            // SafeUpdateExistingContact.
            var contact = (IContactFacade)sender;
            string contactId = contact.GetIdentity();

            switch (e.ContactPart)
            {
                case ContactFacade.ContactPart.DisplayName:
                    // Display-name changes fan out in three steps: per-contact subscribers, then
                    // the all-contacts subscribers with the identity, then the generic
                    // property-kind subscribers.
                    string newDisplayName = contact.DisplayName;

                    ThreadSafeHashSet<Action<string>> actionsForId;
                    if (this.displayNameActionsForContact.TryGetValue(contactId, out actionsForId))
                    {
                        foreach (Action<string> action in actionsForId.ToReadOnlyCollection())
                        {
                            action(newDisplayName);
                        }
                    }

                    foreach (Action<string, string> action in this.displayNameActionsForAllContacts.ToReadOnlyCollection())
                    {
                        action(contactId, newDisplayName);
                    }

                    this.ContactPropertyChanged(contactId, ContactPropertyKind.DisplayName);
                    break;
                case ContactFacade.ContactPart.MoodText:
                    ThreadSafeHashSet<Action<string>> moodActionsForId;
                    if (this.moodMessageActionsForContact.TryGetValue(contactId, out moodActionsForId))
                    {
                        // The new mood is read only when this contact has mood subscribers.
                        string newMood = contact.MoodText;
                        foreach (Action<string> action in moodActionsForId.ToReadOnlyCollection())
                        {
                            action(newMood);
                        }
                    }

                    this.ContactPropertyChanged(contactId, ContactPropertyKind.MoodMessage);
                    break;
                case ContactFacade.ContactPart.AvatarImage:
                    ThreadSafeHashSet<Action<AvatarImages>> avatarActionsForId;
                    if (this.avatarImageActionsForContact.TryGetValue(contactId, out avatarActionsForId))
                    {
                        // One AvatarImages object is shared by all subscribers for this change.
                        AvatarImages avatarImages = new AvatarImages(this, contactId);
                        foreach (Action<AvatarImages> action in avatarActionsForId.ToReadOnlyCollection())
                        {
                            action(avatarImages);
                        }
                    }

                    this.ContactPropertyChanged(contactId, ContactPropertyKind.AvatarImage);
                    break;
                // Capabilities and Availability update only their own subscribers and raise no
                // generic ContactPropertyKind notification.
                case ContactFacade.ContactPart.Capabilities:
                    ThreadSafeHashSet<Action<bool>> videoActionsForId;
                    if (this.videoCapableActionsForContact.TryGetValue(contactId, out videoActionsForId))
                    {
                        // Only CapabilityExists counts as true here.
                        bool newVideoCapable = contact.GetCapabilityStatus(ContactFacade.Capability.Video, false) == ContactFacade.CapabilityStatus.CapabilityExists;
                        foreach (Action<bool> action in videoActionsForId.ToReadOnlyCollection())
                        {
                            action(newVideoCapable);
                        }
                    }

                    break;
                case ContactFacade.ContactPart.Availability:
                    ThreadSafeHashSet<Action<Availability>> availabilityActionsForId;
                    if (this.availabilityActionsForContact.TryGetValue(contactId, out availabilityActionsForId))
                    {
                        Availability newAvailability = AvailabilityFromFacade(contact.Availability);
                        foreach (Action<Availability> action in availabilityActionsForId.ToReadOnlyCollection())
                        {
                            action(newAvailability);
                        }
                    }

                    break;
                
                // The remaining parts map one to one onto a ContactPropertyKind and notify only
                // generic subscribers; any part not listed is ignored.
                case ContactFacade.ContactPart.Birthday:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.DateOfBirth);
                    break;

                case ContactFacade.ContactPart.PhoneMobile:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.PhoneMobile);
                    break;

                case ContactFacade.ContactPart.PhoneHome:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.PhoneHome);
                    break;

                case ContactFacade.ContactPart.PhoneOffice:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.PhoneOffice);
                    break;

                case ContactFacade.ContactPart.Gender:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.Gender);
                    break;

                case ContactFacade.ContactPart.City:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.City);
                    break;
                
                case ContactFacade.ContactPart.Country:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.Country);
                    break;
                
                case ContactFacade.ContactPart.Province:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.Province);
                    break;

                case ContactFacade.ContactPart.Languages:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.Languages);
                    break;
                
                case ContactFacade.ContactPart.About:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.About);
                    break;

                case ContactFacade.ContactPart.HomePage:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.HomePage);
                    break;

                // Profile attachments are reported as AvatarImage because the large avatar is read
                // from a profile attachment in GetLargeAvatar.
                case ContactFacade.ContactPart.ProfileAttachments:
                    this.ContactPropertyChanged(contactId, ContactPropertyKind.AvatarImage);
                    break;
            }
        }

        private void ContactPropertyChanged(string contactId, ContactPropertyKind changedProperty)
        {
            ThreadSafeHashSet<Action<ContactPropertyKind>> actions;
            // Contacts with no generic subscribers are skipped without creating an empty set.
            if (contactPropertyChangedActions.TryGetValue(contactId, out actions))
            {
                foreach (Action<ContactPropertyKind> action in actions.ToReadOnlyCollection())
                {
                    action(changedProperty);
                }
            }
        }

        private static byte[] GetLargeAvatar(IContactFacade contact)
        {
            string id = contact.GetIdentity();
            string avatarId = "profile://" + id + "/MyAvatar";
            byte[] imageData = contact.GetProfileAttachment(avatarId);
            return imageData;
        }

        private static ImageSource GetDefaultLargeAvatar(IContactFacade contact)
        {
            Uri uri;
            // Phone-number contacts get the out-calling image, the echo contact its own image,
            // everyone else the default, all 276x276.
            if (contact.Type == ContactType.Pstn)
            {
                uri = new Uri("/Images/avatar_skypeout_276x276.png", UriKind.Relative);
            }
            else
            {
                // The echo test contact gets its own default avatar
                if (contact.CyvotraName == "echo123")
                {
                    uri = new Uri("/Images/avatar_echo_276x276.png", UriKind.Relative);
                }
                else
                {
                    uri = new Uri("/Images/avatar_default_276x276.png", UriKind.Relative);
                }
            }

            // The relative URI is resolved against the application's own content.
            return new System.Windows.Media.Imaging.BitmapImage(uri);
        }

        private static ImageSource GetDefaultSmallAvatar(IContactFacade contact)
        {
            Uri uri;
            // Same three-way choice as the large default, using the 62x62 images.
            if (contact.Type == ContactType.Pstn)
            {
                uri = new Uri("/Images/avatar_skypeout_62x62.png", UriKind.Relative);
            }
            else
            {
                // The echo test contact gets its own default avatar
                if (contact.CyvotraName == "echo123")
                {
                    uri = new Uri("/Images/avatar_echo_62x62.png", UriKind.Relative);
                }
                else
                {
                    uri = new Uri("/Images/avatar_default_62x62.png", UriKind.Relative);
                }
            }

            return new System.Windows.Media.Imaging.BitmapImage(uri);
        }

        private void DisposeAllContactGroups()
        {
            // Groups are null if StartAsyncLoad never ran; the as-cast then yields null and that
            // group is skipped.
            IDisposable allGroup = this.allBuddiesGroup as IDisposable;
            if (allGroup != null)
            {
                allGroup.Dispose();
            }

            IDisposable onlineGroup = this.onlineBuddiesGroup as IDisposable;
            if (onlineGroup != null)
            {
                onlineGroup.Dispose();
            }

            IDisposable waitingGroup = this.waitingForAuthorizationBuddiesGroup as IDisposable;
            if (waitingGroup != null)
            {
                waitingGroup.Dispose();
            }

            IDisposable blockedGroup = this.blockedBuddiesGroup as IDisposable;
            if (blockedGroup != null)
            {
                blockedGroup.Dispose();
            }
        }

        private void DisposeAllContacts()
        {
            // Only facades that implement IDisposable are disposed; the entries themselves stay in
            // the dictionary.
            foreach (KeyValuePair<string, IContactFacade> c in this.allCyvotraBuddies)
            {
                IDisposable disposable = c.Value as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Map of all the contacts in the phone. Allows quick access
        /// </summary>
        private readonly Dictionary<string, IContactFacade> allCyvotraBuddies = new Dictionary<string, IContactFacade>();
        /// <summary>
        /// Reverse index from facade object id to identity, kept in step with allCyvotraBuddies by
        /// the update and remove helpers.
        /// </summary>
        private readonly Dictionary<uint, string> oidIdentityMap = new Dictionary<uint, string>();
        private readonly IContactsFacade contactsFacade;
        /// <summary>
        /// Guards allCyvotraBuddies and oidIdentityMap together in the Safe... helpers.
        /// </summary>
        private readonly object allCyvotraBuddiesLockObject = new object();

        /// <summary>
        /// Hardwired group facades, assigned only in StartAsyncLoad and null until then.
        /// </summary>
        private IContactGroupFacade allBuddiesGroup;
        /// <summary>
        /// Callbacks for contacts entering or leaving the all-buddies list; AcceptContactRequest,
        /// BlockContact, UnblockContact and RemoveContact also call these sets directly.
        /// </summary>
        private readonly ThreadSafeHashSet<Action<string>> allBuddiesNewActions = new ThreadSafeHashSet<Action<string>>();
        private readonly ThreadSafeHashSet<Action<string>> allBuddiesRemovedActions = new ThreadSafeHashSet<Action<string>>();

        private IContactGroupFacade onlineBuddiesGroup;
        private readonly ThreadSafeHashSet<Action<string>> onlineBuddiesNewActions = new ThreadSafeHashSet<Action<string>>();
        private readonly ThreadSafeHashSet<Action<string>> onlineBuddiesRemovedActions = new ThreadSafeHashSet<Action<string>>();

        private IContactGroupFacade waitingForAuthorizationBuddiesGroup;
        private readonly ThreadSafeHashSet<Action<string>> waitingForAuthorizationBuddiesNewActions = new ThreadSafeHashSet<Action<string>>();
        private readonly ThreadSafeHashSet<Action<string>> waitingForAuthorizationBuddiesRemovedActions = new ThreadSafeHashSet<Action<string>>();

        private IContactGroupFacade blockedBuddiesGroup;
        private readonly ThreadSafeHashSet<Action<string>> blockedBuddiesNewActions = new ThreadSafeHashSet<Action<string>>();
        private readonly ThreadSafeHashSet<Action<string>> blockedBuddiesRemovedActions = new ThreadSafeHashSet<Action<string>>();

        /// <summary>
        /// Per-identity subscriber sets, filled by the Get...Async methods and read by
        /// OnContactPropertyChanged.
        /// </summary>
        private readonly Dictionary<string, ThreadSafeHashSet<Action<string>>> moodMessageActionsForContact = new Dictionary<string, ThreadSafeHashSet<Action<string>>>();
        private readonly Dictionary<string, ThreadSafeHashSet<Action<bool>>> videoCapableActionsForContact = new Dictionary<string, ThreadSafeHashSet<Action<bool>>>();
        private readonly Dictionary<string, ThreadSafeHashSet<Action<AvatarImages>>> avatarImageActionsForContact = new Dictionary<string, ThreadSafeHashSet<Action<AvatarImages>>>();
        private readonly Dictionary<string, ThreadSafeHashSet<Action<string>>> displayNameActionsForContact = new Dictionary<string, ThreadSafeHashSet<Action<string>>>();
        private readonly Dictionary<string, ThreadSafeHashSet<Action<Availability>>> availabilityActionsForContact = new Dictionary<string, ThreadSafeHashSet<Action<Availability>>>();
        /// <summary>
        /// Generic change subscribers from ObserveContactPropertyChanged, keyed by identity.
        /// </summary>
        private readonly Dictionary<string, ThreadSafeHashSet<Action<ContactPropertyKind>>> contactPropertyChangedActions = new Dictionary<string, ThreadSafeHashSet<Action<ContactPropertyKind>>>();
        /// <summary>
        /// Display-name subscribers for every contact, called with identity and new name.
        /// </summary>
        private readonly ThreadSafeHashSet<Action<string, string>> displayNameActionsForAllContacts = new ThreadSafeHashSet<Action<string, string>>();

        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("ContactsService");
        /// <summary>
        /// Holds the group-event detach delegates; Dispose runs them before disposing contacts and
        /// groups.
        /// </summary>
        private readonly DelegatingDisposable delegatedDisposables = new DelegatingDisposable();
        /// <summary>
        /// Wraps the group setup in StartAsyncLoad through ExecuteOnce.
        /// </summary>
        private readonly OneTimeAction startAsyncLoad = new OneTimeAction();
    }
}
