/*
 * Feeds contact screens with generated contacts. GetContactListAsync hands a worker to the thread
 * pool, which builds ContactStub records, stores them in allCyvotraBuddies keyed by Id and reports
 * each Id through newAction, pausing 1.5 seconds before most of them. Lookups such as
 * GetDisplayName, GetPhoneNumber, GetMoodMessage and GetCyvotraIdentity read that shared
 * dictionary and return empty or false for Ids not yet added, so their answers depend on how far
 * the worker has got. Most other profile queries ignore the id and return fixed strings, dates and
 * enum values. The other ...Async methods call their action synchronously on the caller's thread
 * and return Disposable.Empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Microsoft.Phone.Reactive;

using Cyvotra.Common;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;

namespace Cyvotra.Services.Stubs
{
    public class ContactsServiceStub : IContactsService
    {
        /// <summary>
        /// Shared between the thread-pool worker that fills it and every lookup method; its keys
        /// are ContactStub.Id values.
        /// </summary>
        private Dictionary<string, ContactStub> allCyvotraBuddies = new Dictionary<string, ContactStub>();
        /// <summary>
        /// Read only by the worker's last loop, where it forms the same Id for all five contacts.
        /// </summary>
        private readonly string contactId = string.Empty;
        /// <summary>
        /// Flipped on every IsPstnContact call, whatever id is passed.
        /// </summary>
        private bool isCyvotraOut;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Unit of thought.")]
        public ContactsServiceStub()
        {
            // Default implementation.
        }

        public IDisposable GetContactListAsync(ContactListType listType, Action<string> newAction, Action<string> removedAction)
        {
            // Only All, Favorites and Online start the worker; any other list type reports nothing
            // and just gets Disposable.Empty.
            switch (listType)
            {
                case ContactListType.All:
                case ContactListType.Favorites:
                case ContactListType.Online:
                    ThreadPool.QueueUserWorkItem(
                    a =>
                    this.GetContactListAsyncWorker(listType, newAction, removedAction));
                    // Returned before any contact is produced; disposing it does not stop the
                    // queued worker, which keeps calling newAction until it finishes.
                    return Disposable.Empty;
                default:
                    return Disposable.Empty;
            }
        }
        public IDisposable ObserveContactPropertyChanged(string id, Action<ContactPropertyKind> action)
        {
            return Disposable.Empty;
        }

        public DateTime GetAuthReqMessageTimeStamp(string id)
        {
            // The current local time on every call, for any id.
            return DateTime.Now;
        }

        public string GetAuthReqMessage(string id)
        {
            return string.Empty;
        }
        /// <summary>
        /// Throws, while IsWaitingForAuthorizationByMe answers false.
        /// </summary>
        public bool IsWaitingForAuthorizationByOther(string id)
        {
            throw new NotImplementedException();
        }

        public void SendContactRequest(string id, string message)
        {
            /* Not implemented */
        }

        public bool IsWaitingForAuthorizationByMe(string id)
        {
            return false;
        }

        public List<string> GetExistingContacts(ContactListType listType)
        {
            // Empty for every list type; contacts arrive only through GetContactListAsync.
            return new List<string>();
        }
        
        public string GetDisplayName(string id)
        {
            ContactStub buddy;
            // Unknown ids, including ones the worker has not reached yet, give an empty name
            // rather than an exception.
            if (!allCyvotraBuddies.TryGetValue(id, out buddy))
            {
                return string.Empty;
            }

            return buddy.RealName;
        }

        public IDisposable GetDisplayNameAsync(string id, Action<string> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            // The action runs on the caller's thread before this method returns.
            action(this.GetDisplayName(id));
            return Disposable.Empty;
        }

        public IDisposable GetAllDisplayNamesAsync(Action<string, string> action)
        {
            VerifyArgument.IsNotNull(action);

            // The loop variable holds each dictionary key, that is the contact Id, so the action
            // receives (Id, RealName) pairs.
            foreach (var displayName in allCyvotraBuddies.Keys)
            {
                action(displayName, this.GetDisplayName(displayName));
            }

            return Disposable.Empty;
        }

        public IDisposable AcceptContactRequest(string id, Action<string> requestCompletedAction)
        {
            throw new NotImplementedException();
        }
        
        public void RejectContactRequest(string id)
        {
            throw new NotImplementedException();
        }

        public void BlockContact(string id)
        {
            throw new NotImplementedException();
        }

        public void UnblockContact(string id)
        {
            throw new NotImplementedException();
        }

        public void RemoveContact(string id)
        {
            throw new NotImplementedException();
        }

        public string GetMoodMessage(string id)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");

            // Starts out empty, so an unknown id yields an empty string rather than null.
            string moodMessage = string.Empty;
            ContactStub buddy;
            if (this.allCyvotraBuddies.TryGetValue(id, out buddy))
            {
                moodMessage = buddy.MoodMessage;
            }

            return moodMessage;
        }

        public IDisposable GetMoodMessageAsync(string id, Action<string> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            action(this.GetMoodMessage(id));
            return Disposable.Empty;
        }

        public IDisposable GetAvatarImagesAsync(string id, Action<AvatarImages> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");

            // AvatarImages is built from this service and the id and passed straight to the
            // action.
            action(new AvatarImages(this, id));
            return Disposable.Empty;
        }

        public string GetPhoneNumber(string id)
        {
            ContactStub buddy;
            if (!allCyvotraBuddies.TryGetValue(id, out buddy))
            {
                return string.Empty;
            }

            return buddy.PhoneNumber;
        }

        /// <summary>
        /// From here on, most answers ignore the id: Home, Female, Online and the sample profile
        /// strings.
        /// </summary>
        public ContactPhoneNumberType GetPhoneNumberType(string contactId)
        {
            return ContactPhoneNumberType.Home;
        }

        public Gender GetGender(string id)
        {
            return Gender.Female;
        }

        public Availability GetAvailability(string id)
        {
            return Availability.Online;
        }

        public IDisposable GetAvailabilityAsync(string id, Action<Availability> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id);
            VerifyArgument.IsNotNull(action);

            action(this.GetAvailability(id));
            return Disposable.Empty;
        }

        public string GetAboutMe(string id)
        {
            return "about me";
        }

        public string GetCity(string id)
        {
            return "city";
        }

        public string GetCountry(string id)
        {
            return "England";
        }

        public string[] GetLanguages(string id)
        {
            // A new array on every call, so callers may change it without affecting later calls.
            string[] languages = { "England", "Sweden" };
            return languages;
        }

        public string GetState(string id)
        {
            return "state";
        }

        public string GetMobile(string id)
        {
            return "mobile";
        }

        public string GetHome(string id)
        {
            return "home";
        }

        public string GetOffice(string id)
        {
            return "office";
        }

        public string GetHomePage(string id)
        {
            return "www.cyvotra.com";
        }

        public IDisposable GetVideoCapableAsync(string id, Action<bool> action)
        {
            VerifyArgument.IsNotNull(action);
            VerifyArgument.IsNotNullOrEmpty(id);

            ContactStub buddy;
            // The && short-circuits, so an unknown id reports false without reading buddy.
            action(this.allCyvotraBuddies.TryGetValue(id, out buddy) && buddy.IsVideoCapable);
            return Disposable.Empty;
        }

        public bool GetVideoCapable(string id)
        {
            ContactStub buddy;
            if (!allCyvotraBuddies.TryGetValue(id, out buddy))
            {
                return false;
            }

            return buddy.IsVideoCapable;
        }

        public bool IsPstnContact(string id)
        {
            // Alternates its result: the first call returns true, the second false, and so on,
            // regardless of id. Asking twice about the same contact therefore gives two different
            // answers.
            isCyvotraOut = !isCyvotraOut;
            return isCyvotraOut;
        }

        public bool IsBlockedContact(string id)
        {
            return false;
        }

        public ImageSource GetSmallAvatarImage(string id)
        {
            // Both avatar getters return default images for every id, and TryGetLargeAvatarImage
            // likewise always returns true.
            return GetDefaultSmallAvatar();
        }

        public ImageSource GetLargeOrDefaultAvatarImage(string id)
        {
            return GetDefaultLargeAvatar();
        }

        public bool TryGetLargeAvatarImage(string contactId, out ImageSource avatar)
        {
            avatar = GetDefaultLargeAvatar();
            return true;
        }

        public DateTime? GetDateOfBirth(string id)
        {
            // The same fixed date for every id; the nullable result is never null here.
            DateTime? dateOfBirth = new DateTime(1979, 1, 15);
            return dateOfBirth;
        }

        public string GetCyvotraIdentity(string id)
        {
            ContactStub buddy;
            if (!allCyvotraBuddies.TryGetValue(id, out buddy))
            {
                return string.Empty;
            }

            return buddy.CyvotraIdentity;
        }

        public bool IsBuddy(string id)
        {
            return true;
        }

        /// <summary>
        /// False for every id, even though IsBuddy answers true.
        /// </summary>
        public bool IsContactKnownToService(string id)
        {
            return false;
        }

        /// <summary>
        /// Both phone-contact mutators do nothing, so added numbers never show up in lookups.
        /// </summary>
        public void AddCyvotraOutContact(string phoneNumber, string displayName, ContactPhoneNumberType numberType)
        {
        }

        public void UpdateCyvotraOutContact(string contactId, string newPhoneNumber, string displayName, ContactPhoneNumberType numberType)
        {
        }

        public ContactType GetContactType(string contactId)
        {
            return ContactType.Cyvotra;
        }

        public string GetDisplayNameForPstnContact(string contactId)
        {
            // Throws, unlike GetDisplayName, which falls back to an empty string.
            throw new NotImplementedException();
        }

        private void GetContactListAsyncWorker(ContactListType listType, Action<string> newAction, Action<string> removedAction)
        {
            // These checks run on the pool thread, after GetContactListAsync has already returned.
            VerifyArgument.IsNotNull(newAction);
            VerifyArgument.IsNotNull(removedAction);

            // Decides IsVideoCapable in the third loop; CreateContact uses its own Random.
            Random random = new Random();
            
            // Reported with no pause, so callers see one contact at once. Its Id is
            // "longHistoryContact", because CreateContact uses the identity as the Id.
            ContactStub longHistoryContact = CreateContact("I have a lot of history with this person.", "longHistoryContact", "Contact with long history");
            // The key check stops Add from throwing when the worker runs again for a new list
            // request; newAction is still called for the entry already stored.
            if (!allCyvotraBuddies.ContainsKey(longHistoryContact.Id))
            {
                allCyvotraBuddies.Add(longHistoryContact.Id, longHistoryContact);
            }
            newAction(longHistoryContact.Id);

            // Batches of 100, 10 and 10 contacts run for every list type, then 5 and 5 more unless
            // the type is Online. With a 1.5 s pause before each, All or Favorites reports 131 Ids
            // over about 195 s, and Online reports 121 Ids over about 180 s.
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(1500);
                string cyvotraIdentity = DummyUtils.RandomString(25, true, i);
                // Next(8, 26) has an exclusive upper bound, so names are 8 to 25 characters long.
                string realName = DummyUtils.RandomString(random.Next(8, 26), false, i);
                string moodMessage = DummyUtils.RandomString(25, false, i);

                // CreateContact capitalises the first letter of the name and mood message,
                // lowercases the rest and uses the identity as the Id.
                ContactStub buddy = CreateContact(moodMessage, cyvotraIdentity, realName);

                if (!allCyvotraBuddies.ContainsKey(buddy.Id))
                {
                    allCyvotraBuddies.Add(buddy.Id, buddy);
                }

                newAction(buddy.Id);
            }

            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(1500);
                string cyvotraIdentity = DummyUtils.RandomString(8, true, i);
                string realName = DummyUtils.RandomString(15, false, i);
                string moodMessage = DummyUtils.RandomString(50, false, i);

                ContactStub buddy = CreateContact(moodMessage, cyvotraIdentity, realName);

                if (!allCyvotraBuddies.ContainsKey(buddy.Id))
                {
                    allCyvotraBuddies.Add(buddy.Id, buddy);
                }

                newAction(buddy.Id);
            }
            
            // Video capable buddies
            for (int i = 0; i < 10; i++)
            {
                Thread.Sleep(1500);
                // Built inline rather than through CreateContact, so MoodMessage stays null and
                // the Id is generated separately.
                var buddy = new ContactStub
                {
                    CyvotraIdentity = DummyUtils.RandomString(8, true, i),
                    RealName = DummyUtils.RandomString(10, false, i),
                    IsVideoCapable = random.Next(0, 2) == 1,
                    PhoneNumber = "+4612345678",
                };
                buddy.RealName = buddy.RealName.ToLower();
                // Index 0 is read, so RealName must be at least one character long.
                buddy.RealName = char.ToUpper(buddy.RealName[0]) + buddy.RealName.Substring(1);
                buddy.Id = DummyUtils.RandomString(8, true, i);
                
                if (!allCyvotraBuddies.ContainsKey(buddy.Id))
                {
                    allCyvotraBuddies.Add(buddy.Id, buddy);
                }

                newAction(buddy.Id);
            }

            // Online lists stop here; the remaining ten contacts appear only for All and
            // Favorites.
            if (listType != ContactListType.Online)
            {
                // Non-buddies with identities
                for (int i = 0; i < 5; i++)
                {
                    Thread.Sleep(1500);
                    var buddy = new ContactStub
                    {
                        CyvotraIdentity = DummyUtils.RandomString(8, true, i),
                        RealName = DummyUtils.RandomString(10, false, i),
                        IsVideoCapable = false,
                        PhoneNumber = "+461234567" + i,
                    };
                    // The mood line shows the phone number, which ends in the loop index; for
                    // example, i = 3 gives "+4612345673".
                    buddy.MoodMessage = buddy.PhoneNumber;
                    buddy.RealName = buddy.RealName.ToLowerInvariant();
                    buddy.RealName = char.ToUpper(buddy.RealName[0]) + buddy.RealName.Substring(1);
                    buddy.Id = DummyUtils.RandomString(8, true, i);

                    if (!allCyvotraBuddies.ContainsKey(buddy.Id))
                    {
                        allCyvotraBuddies.Add(buddy.Id, buddy);
                    }

                    newAction(buddy.Id);
                }

                // Non-buddies without identities => using phone number when showing display name
                for (int i = 0; i < 5; i++)
                {
                    Thread.Sleep(1500);
                    var buddy = new ContactStub
                    {
                        CyvotraIdentity = DummyUtils.RandomString(8, true, i),
                        IsVideoCapable = false,
                        PhoneNumber = "+461234567" + i,
                    };
                    // With no separate name, the display name is the phone number itself.
                    buddy.RealName = buddy.PhoneNumber;
                    // The same Id is formed in all five rounds, so only the first contact is
                    // stored; the later four leave the existing entry in place while newAction
                    // still reports that Id.
                    buddy.Id = contactId + 1;

                    if (!allCyvotraBuddies.ContainsKey(buddy.Id))
                    {
                        allCyvotraBuddies.Add(buddy.Id, buddy);
                    }

                    newAction(buddy.Id);
                }
            }
        }

        private static ContactStub CreateContact(string moodMessage, string cyvotraIdentity, string realName)
        {
            // A fresh Random per contact decides IsVideoCapable: Next(0, 2) yields 0 or 1, and 1
            // means capable.
            Random random = new Random();
            ContactStub buddy = new ContactStub
            {
                CyvotraIdentity = cyvotraIdentity,
                RealName = realName,
                MoodMessage = moodMessage,
                IsVideoCapable = random.Next(0, 2) == 1,
                PhoneNumber = "+4612345678",
            };
            // Needs a non-empty realName and moodMessage, because character 0 of each is read; for
            // example, "aNNa" becomes "Anna".
            buddy.RealName = buddy.RealName.ToLowerInvariant();
            buddy.RealName = char.ToUpper(buddy.RealName[0]) + buddy.RealName.Substring(1);
            buddy.MoodMessage = buddy.MoodMessage.ToLower();
            buddy.MoodMessage = char.ToUpper(buddy.MoodMessage[0]) + buddy.MoodMessage.Substring(1);

            // The identity doubles as the dictionary key, so two contacts with the same identity
            // share one entry.
            buddy.Id = cyvotraIdentity;
            
            return buddy;
        }

        private static ImageSource GetDefaultLargeAvatar()
        {
            // Every contact shares this default 276x276 image, with a new BitmapImage created on
            // each call.
            return new BitmapImage(new Uri("/Images/avatar_default_276x276.png", UriKind.Relative));
        }
        
        private static ImageSource GetDefaultSmallAvatar()
        {
            return new BitmapImage(new Uri("/Images/avatar_default_62x62.png", UriKind.Relative));
        }
    }
}
