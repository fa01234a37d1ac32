/*
 * Settable, unvalidated event payloads for contact activity: a text message with its contact and
 * participant IDs, the changed contact part, a contact by string Id, and a contact object by
 * numeric id.
 */
namespace Cyvotra.Events
{
    using System;
    using Cyvotra.Model;
    using Cyvotra.Services.Facades;

    public class ContactMessageEventArgs : EventArgs
    {
        public string ContactID { get; set; }
        public string OtherParticipantID { get; set; }
        public TextMessage Message { get; set; }
    }

    public class ContactsPropertyChangedEventArgs : EventArgs 
    { 
        public ContactFacade.ContactPart ContactPart { get; set; }
    }

    public class ContactInteractionEventArgs : EventArgs
    {
        public string Id { get; set; }
    }

    public class ContactObjectChangedEventArgs : EventArgs
    {
       public uint ContactObjectId { get; set; }
    }
}
