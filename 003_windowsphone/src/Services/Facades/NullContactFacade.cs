/*
 * Implements IContactFacade with fixed, inert answers: identity and message queries return empty
 * strings, attachments come back null, group membership is false and capability checks report
 * NoCapability. Mutating calls such as SetBlocked, IgnoreAuthRequest and CopyLocalDataFrom do
 * nothing, and SetBuddyStatus reports success. The settable properties are plain auto-properties
 * that keep whatever is assigned and start at their type defaults. None of the methods read those
 * properties, so assigning DisplayName or Oid never changes a method's result.
 */
using Cyvotra.Services.Interfaces;
using Cyvotra.Events;

namespace Cyvotra.Services.Facades
{
    public class NullContactFacade : IContactFacade
    {
        public string GetIdentity()
        {
            return string.Empty;
        }

        public string GetAuthReqMessage()
        {
            return string.Empty;
        }

        public bool SendAuthRequest(string message)
        {
            throw new System.NotImplementedException();
        }

        public System.DateTime GetAuthReqMessageTimeStamp()
        {
            // Returns the current local time on each call rather than a stored value, so two
            // successive calls can give different timestamps.
            return System.DateTime.Now;
        }

        public ContactFacade.CapabilityStatus GetCapabilityStatus(ContactFacade.Capability capability, bool queryServer)
        {
            // Answers NoCapability for any capability, and queryServer is ignored, so no server is
            // consulted.
            return ContactFacade.CapabilityStatus.NoCapability;
        }

        public bool IsMemberOfHardwiredGroup(ContactGroupFacade.Type type)
        {
            return false;
        }

        public byte[] GetProfileAttachment(string attachmentID)
        {
            // Returns null rather than an empty array for any attachment ID, so callers must check
            // for null before reading bytes.
            return null;
        }

        public bool SetBuddyStatus(bool isBuddy)
        {
            // Reports success but records nothing, so no later query reflects the new buddy state.
            return true;
        }
        public void IgnoreAuthRequest()
        {
        }

        public event System.EventHandler<ContactsPropertyChangedEventArgs> ContactPropertyChanged;

        public string About { get; set; }

        public uint Oid { get; set; }

        public string PstnNumber { get; set; }

        public string DisplayName { get; set; }

        public string MoodText { get; set; }

        public ContactType Type { get; set; }

        public string CyvotraName { get; set; }

        public uint Gender { get; set; }

        public ContactFacade.ContactAvailability Availability { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string Languages { get; set; }

        public string PhoneMobile { get; set; }

        public string PhoneHome { get; set; }

        public string PhoneOffice { get; set; }

        public string Homepage { get; set; }

        public object Birthday { get; set; }

        public byte[] AvatarImage { get; set; }

        public void SetBlocked(bool block)
        {
        }

        public uint ObjectId
        {
            // Fixed at 0 and independent of the settable Oid, so assigning Oid = 5 still leaves
            // ObjectId at 0.
            get { return 0; }
        }

        public void CopyLocalDataFrom(uint contactObjectId)
        {
        }

        public ContactPhoneNumberType PhoneNumberType { get; set; }
    }
}
