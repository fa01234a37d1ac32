/*
 * Declares the UI-facing contact service, keyed by string contact id. Many values come in two
 * forms: a synchronous getter, and an ...Async method that takes a callback and returns an
 * IDisposable handle for the subscription. It also covers contact lists by ContactListType,
 * avatars as ImageSource, profile fields, authorization requests, blocking and removal, and adding
 * or editing phone-number contacts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Cyvotra.Common;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Interfaces
{
    public interface IContactsService
    {
        /// <summary>
        /// Subscribes to contact list.
        /// </summary>
        /// <param name="listType">Type of the list.</param>
        /// <param name="newAction">The new action.</param>
        /// <param name="removedAction">The removed action.</param>
        IDisposable GetContactListAsync(
            ContactListType listType,
            Action<string> newAction,
            Action<string> removedAction);

        /// <summary>
        /// Synchronous counterpart to GetContactListAsync. It returns the ids currently in the list
        /// without subscribing to later additions or removals.
        /// </summary>
        List<string> GetExistingContacts(ContactListType listType);

        string GetMoodMessage(string id);

        IDisposable GetMoodMessageAsync(string id, Action<string> action);

        /// <summary>
        /// Observes the contact property changed.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="action">The action.</param>
        IDisposable ObserveContactPropertyChanged(string id, Action<ContactPropertyKind> action);

        /// <summary>
        /// Gets small avatar image for contact.
        /// </summary>
        /// <param name="id">Contact id.</param>
        ImageSource GetSmallAvatarImage(string id);

        /// <summary>
        /// Gets large avatar image for contact.
        /// </summary>
        /// <param name="id">Contact id.</param>
        ImageSource GetLargeOrDefaultAvatarImage(string id);

        /// <summary>
        /// Try form of the large avatar lookup: its result reports whether a large image exists.
        /// GetLargeOrDefaultAvatarImage substitutes a default instead.
        /// </summary>
        bool TryGetLargeAvatarImage(string contactId, out ImageSource avatar);

        IDisposable GetAvatarImagesAsync(string id, Action<AvatarImages> action);

        bool GetVideoCapable(string id);

        IDisposable GetVideoCapableAsync(string id, Action<bool> action);

        string GetDisplayName(string id);

        IDisposable GetDisplayNameAsync(string id, Action<string> action);

        IDisposable GetAllDisplayNamesAsync(Action<string, string> action);

        /// <summary>
        /// Returns the Availability enum of this namespace, while IContactFacade.Availability uses
        /// ContactFacade.ContactAvailability.
        /// </summary>
        Availability GetAvailability(string id);

        IDisposable GetAvailabilityAsync(string id, Action<Availability> action);

        string GetCyvotraIdentity(string id);

        string GetPhoneNumber(string id);

        bool IsContactKnownToService(string id);

        /// <summary>
        /// These predicates classify a contact by kind (PSTN) and by relationship (blocked, buddy).
        /// </summary>
        bool IsPstnContact(string id);
        bool IsBlockedContact(string id);
        bool IsBuddy(string id);
        Gender GetGender(string id);

        string GetAboutMe(string id);

        string GetCity(string id);

        string GetCountry(string id);

        string GetState(string id);

        string[] GetLanguages(string id);

        string GetMobile(string id);

        string GetHome(string id);

        string GetOffice(string id);

        string GetHomePage(string id);

        /// <summary>
        /// The result is nullable, so null stands for no known date of birth.
        /// IContactFacade.Birthday is typed object instead.
        /// </summary>
        DateTime? GetDateOfBirth(string id);

        /// <summary>
        /// Accepting runs asynchronously. requestCompletedAction receives a string on completion,
        /// and the returned IDisposable is the handle for that pending completion.
        /// </summary>
        IDisposable AcceptContactRequest(string id, Action<string> requestCompletedAction);

        void RejectContactRequest(string id);

        void BlockContact(string id);

        void UnblockContact(string id);

        void RemoveContact(string id);

        DateTime GetAuthReqMessageTimeStamp(string id);

        string GetAuthReqMessage(string id);

        /// <summary>
        /// The two authorization checks split by direction: waiting for the user's own decision
        /// versus waiting for the other party's.
        /// </summary>
        bool IsWaitingForAuthorizationByMe(string id);

        bool IsWaitingForAuthorizationByOther(string id);

        void SendContactRequest(string id, string message);

        /// <summary>
        /// Adds a phone-number contact. UpdateCyvotraOutContact edits one by contactId and takes
        /// the new number, name and number type together.
        /// </summary>
        void AddCyvotraOutContact(string phoneNumber, string displayName, ContactPhoneNumberType numberType);

        void UpdateCyvotraOutContact(string contactId, string newPhoneNumber, string displayName, ContactPhoneNumberType numberType);

        ContactPhoneNumberType GetPhoneNumberType(string contactId);

        ContactType GetContactType(string contactId);

        string GetDisplayNameForPstnContact(string contactId);
    }
}
