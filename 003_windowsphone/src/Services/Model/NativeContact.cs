/*
 * Phone-book contact with a display name, an avatar and three phone number slots.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Cyvotra.Services.Model
{
    public class NativeContact
    {
        public string DisplayName { get; set; }

        public WriteableBitmap Avatar { get; set; }

        public string MobileNumber { get; set; }

        public string OfficeNumber { get; set; }

        public string HomeNumber { get; set; }

        public IEnumerable<string> PhoneNumbers
        {
            get
            {
                // Builds a new list on each read: always three entries in the order mobile,
                // office, home, with unset ones included as null.
                var list = new List<string>();
                list.Add(MobileNumber);
                list.Add(OfficeNumber);
                list.Add(HomeNumber);
                return list;
            }
        }

        public bool HasNumber(string id)
        {
            // Case-sensitive exact match against the three slots; a null id matches when any slot
            // is unset.
            return (MobileNumber == id || OfficeNumber == id || HomeNumber == id);
        }
    }
}
