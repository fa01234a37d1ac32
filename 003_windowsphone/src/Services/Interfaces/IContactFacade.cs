/*
 * Declares one contact's facade: identity, profile fields, availability, avatar and capability
 * queries, and actions for buddy status, blocking and authorization requests. Changes are reported
 * through ContactPropertyChanged. DisplayName, the three phone fields and PhoneNumberType can be
 * set, while the other profile fields are read-only.
 */
using System;
using Cyvotra.Common;
using Cyvotra.Events;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates contact facades.
    /// </summary>
    public interface IContactFacade
    {
        event EventHandler<ContactsPropertyChangedEventArgs> ContactPropertyChanged;

        string GetIdentity();

        string About { get; }

        uint Oid { get; }

        string PstnNumber { get; }

        string DisplayName { get; set; }

        string MoodText { get; }

        ContactType Type { get; }

        string CyvotraName { get; }

        /// <summary>
        /// Gender is a raw uint here, while the account interfaces expose a Gender enum.
        /// </summary>
        uint Gender { get; }

        ContactFacade.ContactAvailability Availability { get; }

        string City { get; }

        string Country { get; }

        string Province { get; }

        string Languages { get; }

        string PhoneMobile { get; set; }

        string PhoneHome { get; set; }

        string PhoneOffice { get; set; }

        string Homepage { get; }

        /// <summary>
        /// Typed as object, so callers must check the runtime type before using it as a date.
        /// </summary>
        object Birthday { get; }

        /// <summary>
        /// ObjectId is separate from Oid. CopyLocalDataFrom takes an id of the ObjectId kind.
        /// </summary>
        uint ObjectId { get; }

        /// <summary>
        /// queryServer chooses whether the status may be fetched from the server rather than
        /// answered from what is already known.
        /// </summary>
        ContactFacade.CapabilityStatus GetCapabilityStatus(ContactFacade.Capability capability, bool queryServer);
        bool IsMemberOfHardwiredGroup(ContactGroupFacade.Type type);

        byte[] GetProfileAttachment(string attachmentID);

        byte[] AvatarImage { get; }

        bool SetBuddyStatus(bool isBuddy);

        void IgnoreAuthRequest();

        void SetBlocked(bool block);

        DateTime GetAuthReqMessageTimeStamp();

        string GetAuthReqMessage();

        bool SendAuthRequest(string message);

        ContactPhoneNumberType PhoneNumberType { get; set; }

        void CopyLocalDataFrom(uint contactObjectId);
    }
}
