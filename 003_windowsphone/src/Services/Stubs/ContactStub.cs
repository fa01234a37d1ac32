/*
 * Plain data holder for one generated contact; ContactsServiceStub fills it and keys it by Id.
 */
namespace Cyvotra.Services.Stubs
{
    public class ContactStub
    {
        public bool IsVideoCapable { get; set; }

        public string MoodMessage { get; set; }

        public string RealName { get; set; }

        public string CyvotraIdentity { get; set; }

        public string Id { get; set; }

        public string PhoneNumber { get; set; }
    }
}
