/*
 * Serves the phone's address-book contacts through the contact-service interfaces, keyed by a
 * phone number picked for each contact. StartAsyncLoad, or the first property observer of an id,
 * starts a device contacts search. OnContactSearchCompleted turns each result into a
 * NativeContact, stores it in allNativeContacts under that number, then notifies new-contact,
 * property-changed and display-name subscribers. Lookups read that dictionary and fall back to
 * empty strings, false or fixed defaults for unknown ids or fields this source lacks. Operations
 * that have no meaning for address-book contacts throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using System.IO;
using Microsoft.Phone;
using Microsoft.Phone.Reactive;
using Microsoft.Phone.UserData;
using Microsoft.Xna.Framework.Media;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Services.Interfaces;
using Cyvotra.Services.Model;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace Cyvotra.Services.Implementation
{
    public class NativeContactsService : IContactsService, INativeContactsService, IAsyncLoadStarter
    {
        /// <summary>
        /// Contacts by id, where the id is the phone number chosen by CreateContactId. A later
        /// search result with the same id replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<string, NativeContact> allNativeContacts = new Dictionary<string, NativeContact>();
        /// <summary>
        /// Callbacks from GetContactListAsync. Each one is called with the id of every contact a
        /// completed search returns, including ids that were already known.
        /// </summary>
        private readonly Cyvotra.Common.HashSet<Action<string>> newContactFoundActions = new Cyvotra.Common.HashSet<Action<string>>();
        /// <summary>
        /// Per-id subscribers of ObserveContactPropertyChanged. Whether an id already has a key
        /// here decides if a new observer starts a search.
        /// </summary>
        private readonly Dictionary<string, Cyvotra.Common.HashSet<Action<ContactPropertyKind>>> contactPropertyChangedActions = new Dictionary<string, Cyvotra.Common.HashSet<Action<ContactPropertyKind>>>();
        /// <summary>
        /// Per-id subscribers of GetDisplayNameAsync, called again with the current name whenever a
        /// search returns that id.
        /// </summary>
        private readonly Dictionary<string, Cyvotra.Common.HashSet<Action<string>>> displayNameActionsForContact = new Dictionary<string, Cyvotra.Common.HashSet<Action<string>>>();
        
        public IDisposable GetContactListAsync(ContactListType listType, Action<string> newAction, Action<string> removedAction)
        {
            VerifyArgument.IsNotNull(newAction, "newAction");
            VerifyArgument.IsNotNull(removedAction, "removedAction");

            // Only address-book lists are served. For other types the callback is never registered
            // or called, and disposing the empty result does nothing.
            if (listType != ContactListType.AddressBook)
            {
                // Not implemented.
                return Disposable.Empty;
            }

            this.newContactFoundActions.Add(newAction);

            // Disposing the result unregisters the callback, so later searches no longer report to
            // it.
            return Disposable.Create(() => this.newContactFoundActions.Remove(newAction));
        }

        public List<string> GetExistingContacts(ContactListType listType)
        {
            // listType is not consulted: the ids of all contacts found so far are returned. The
            // list is empty before the first search completes.
            return this.allNativeContacts.Keys.ToList();
        }

        public string GetCyvotraIdentity(string id)
        {
            return string.Empty; // Not implemented.
        }

        public string GetDisplayName(string id)
        {
            NativeContact contact;
            // Unknown ids, including ones whose search has not completed yet, give an empty name
            // rather than null.
            if(this.allNativeContacts.TryGetValue(id, out contact))
            {
                return contact.DisplayName;
            }

            return string.Empty;
        }

        public DateTime GetAuthReqMessageTimeStamp(string id)
        {
            throw new NotSupportedException();
        }

        public string GetAuthReqMessage(string id)
        {
            throw new NotSupportedException();
        }

        public bool IsWaitingForAuthorizationByMe(string id)
        {
            return false; // Native contacts are always authorized.
        }

        public bool IsWaitingForAuthorizationByOther(string id)
        {
            return false; // Native contacts are always authorized.
        }

        public void SendContactRequest(string id, string message)
        {
            throw new NotSupportedException();
        }

        public IDisposable GetDisplayNameAsync(string id, Action<string> action)
        {
            // The callback runs at once with the current name, which is empty if the contact is
            // not loaded yet. It is then kept so NotifyDisplayNameChanged can call it again after
            // each search that returns this id.
            action(this.GetDisplayName(id));
            this.displayNameActionsForContact.GetOrCreate(id).Add(action);
            return Disposable.Create(() => this.displayNameActionsForContact.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public IDisposable GetAllDisplayNamesAsync(Action<string, string> action)
        {
            VerifyArgument.IsNotNull(action, "action");
            return Disposable.Empty; // Not implemented.            
        }

        public string GetMoodMessage(string id)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            // Mood Message is not present, display an MSISDN if present.
            string displayString = string.Empty;
            NativeContact contact;
            if(this.allNativeContacts.TryGetValue(id, out contact))
            {               
                // The phone-number id is shown as secondary text only when it differs from the
                // display name. For example, id "+15551234" with name "Ann" gives "+15551234". A
                // contact saved with the number as its name gives empty, as does an unknown id.
                if(contact.DisplayName != id) 
                {
                    displayString = id;
                }
            }

            return displayString;
        }

        public IDisposable GetMoodMessageAsync(string id, Action<string> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");
            // The value is computed once and the callback runs synchronously. Nothing is
            // registered, so it is never called again.
            action(this.GetMoodMessage(id));
            return Disposable.Empty;
        }

        public IDisposable GetAvatarImagesAsync(string id, Action<AvatarImages> action)
        {
            VerifyArgument.IsNotNullOrEmpty(id, "id");
            VerifyArgument.IsNotNull(action, "action");
            // The action runs synchronously with an AvatarImages built from this service and the
            // id.
            action(new AvatarImages(this, id));
            return Disposable.Empty;
        }

        public string GetPhoneNumber(string id)
        {
            NativeContact contact;
            if (this.allNativeContacts.TryGetValue(id, out contact))
            {
                // Returns the stored mobile number as it is, whereas GetMobile turns a null number
                // into an empty string.
                return contact.MobileNumber;
            }

            return string.Empty;
        }

        public ContactPhoneNumberType GetPhoneNumberType(string contactId)
        {
            return ContactPhoneNumberType.Home; // Not used.
        }

        public IDisposable ObserveContactPropertyChanged(string id, Action<ContactPropertyKind> action)
        {
            // This is checked before adding, so only the first observer of an id starts a search.
            // Later observers just join the set.
            bool regiterForChanges = !this.contactPropertyChangedActions.ContainsKey(id);
            this.contactPropertyChangedActions.GetOrCreate(id).Add(action);

            if(regiterForChanges)
            {
                // The result goes through OnContactSearchCompleted, which sends observers an
                // Availability notification once the contact is stored.
                SearchContactsAsync(id);
            }

            return Disposable.Create(() => this.contactPropertyChangedActions.RemoveHashSetValueAndClearIfEmpty(id, action));
        }

        public bool IsContactKnownToService(string id)
        {
            return this.allNativeContacts.ContainsKey(id);
        }

        public bool GetVideoCapable(string id)
        {
            return false; // 1080p client cannot do video.
        }

        public IDisposable GetVideoCapableAsync(string id, Action<bool> action)
        {
            VerifyArgument.IsNotNull(action);
            action(this.GetVideoCapable(id));
            return Disposable.Empty;
        }

        public bool IsPstnContact(string id)
        {
            return false; // Not used.
        }

        public bool IsBlockedContact(string id)
        {
            return false; // Not used.
        }

        public ImageSource GetSmallAvatarImage(string id)
        {
            // Both sizes come from the same decoded picture or placeholder.
            return this.GetLargeOrDefaultAvatarImage(id);
        }

        public ImageSource GetLargeOrDefaultAvatarImage(string id)
        {
            ImageSource avatar;
            // If the contact is unknown or its picture is not decoded yet, a new placeholder
            // bitmap is returned on each call. The real picture becomes available after an
            // AvatarImage change notification.
            if (this.TryGetLargeAvatarImage(id, out avatar))
            {
                return avatar;
            }

            // Placeholder
            return new BitmapImage(new Uri("/Images/avatar_addressbook_276x276.png", UriKind.Relative));
        }

        public bool TryGetLargeAvatarImage(string contactId, out ImageSource avatar)
        {
            NativeContact contact;
            // Avatar stays null until SetAvatar's delayed decode succeeds. So this returns false
            // for contacts without a picture and, briefly, right after a contact is found.
            if (allNativeContacts.TryGetValue(contactId, out contact)
                && contact.Avatar != null)
            {
                avatar = contact.Avatar;
                return true;
            }
            else
            {
                avatar = null;
                return false;
            }
        }

        public Gender GetGender(string id)
        {
            return Gender.Unknown; // Not supported.
        }

        public Availability GetAvailability(string id)
        {
            return Availability.Empty;
        }

        public IDisposable GetAvailabilityAsync(string id, Action<Availability> action)
        {
            VerifyArgument.IsNotNull(action);
            action(this.GetAvailability(id));
            return Disposable.Empty;
        }

        public string GetAboutMe(string id)
        {
            return string.Empty;
        }

        public string GetCity(string id)
        {
            return string.Empty;
        }

        public string GetState(string id)
        {
            return string.Empty;
        }

        public string GetCountry(string id)
        {
            return string.Empty;
        }

        public string[] GetLanguages(string id)
        {
            return new string[0];
        }

        public string GetMobile(string id)
        {
            NativeContact contact;
            // A missing number becomes an empty string. GetHome and GetOffice follow the same
            // pattern for their numbers.
            if (this.allNativeContacts.TryGetValue(id, out contact)
                && contact.MobileNumber != null)
            {
                return contact.MobileNumber;
            }

            return string.Empty;
        }

        public string GetHome(string id)
        {
            NativeContact contact;
            if (this.allNativeContacts.TryGetValue(id, out contact)
                && contact.HomeNumber != null)
            {
                return contact.HomeNumber;
            }

            return string.Empty;
        }

        public string GetOffice(string id)
        {
            NativeContact contact;
            if (this.allNativeContacts.TryGetValue(id, out contact)
                && contact.OfficeNumber != null)
            {
                return contact.OfficeNumber;
            }

            return string.Empty;
        }

        public string GetHomePage(string id)
        {
            return string.Empty;
        }

        public DateTime? GetDateOfBirth(string id)
        {
            return null;
        }

        public bool IsBuddy(string id)
        {
            return true; // All contacts are buddies that are devices phone book.
        }

        public IDisposable AcceptContactRequest(string id, Action<string> requestCompletedAction)
        {
            throw new NotSupportedException();
        }

        public void RejectContactRequest(string id)
        {
            throw new NotSupportedException();
        }

        public void BlockContact(string id)
        {
            throw new NotSupportedException();
        }

        public void UnblockContact(string id)
        {
            throw new NotSupportedException();
        }

        public void RemoveContact(string id)
        {
            throw new NotSupportedException();
        }

        public void AddCyvotraOutContact(string phoneNumber, string displayName, ContactPhoneNumberType numberType)
        {
            throw new NotSupportedException();
        }

        public void UpdateCyvotraOutContact(string contactId, string newPhoneNumber, string displayName, ContactPhoneNumberType numberType)
        {
            throw new NotSupportedException();
        }

        public ContactType GetContactType(string contactId)
        {
            return ContactType.Native;
        }

        public string GetDisplayNameForPstnContact(string contactId)
        {
            throw new NotSupportedException();
        }


        #region IAsyncLoadStarter

        public void StartAsyncLoad()
        {
            // Searches with an empty filter; results arrive later in OnContactSearchCompleted.
            this.SearchContactsAsync(String.Empty);
        }
        #endregion

        #region Private Helpers

        private void SearchContactsAsync(string filter)
        {
            // A new Contacts instance and handler are created per search, so overlapping searches
            // each deliver their own results.
            Contacts contacts = new Contacts();
            contacts.SearchCompleted += OnContactSearchCompleted;
            contacts.SearchAsync(filter, FilterKind.None, "Search for Contacts");
        }

        private void OnContactSearchCompleted(object sender, ContactsSearchEventArgs e)
        {
            foreach (Contact phoneContact in e.Results)
            {
                NativeContact nativeContact = new NativeContact();

                // Numbers are read first because the id is derived from them.
                GetPhoneNumbers(nativeContact, phoneContact);

                string contactIdPhoneNumber = CreateContactId(nativeContact);


                // Contacts with no usable number are skipped entirely: they are not stored and
                // trigger no callbacks.
                if (string.IsNullOrEmpty(contactIdPhoneNumber)) continue;

                nativeContact.DisplayName = phoneContact.DisplayName;
                SetAvatar(phoneContact, nativeContact, contactIdPhoneNumber);
                // The contact is stored before any notification, so callbacks that call
                // GetDisplayName or GetPhoneNumber already see it.
                this.allNativeContacts[contactIdPhoneNumber] = nativeContact;
                this.newContactFoundActions.ToReadOnlyCollection().ForEach(action => action(contactIdPhoneNumber));
                // Property observers get Availability when a contact is loaded or reloaded. The
                // AvatarImage notification comes later from SetAvatar.
                NotifyContactPropertyChanged(contactIdPhoneNumber, ContactPropertyKind.Availability);
                NotifyDisplayNameChanged(contactIdPhoneNumber);
            }
        }

        private void SetAvatar(Contact phoneContact, NativeContact nativeContact, string contactIdPhoneNumber)
        {
            Action setAvatarAction = null;
            // With no picture stream, no decode is scheduled, Avatar stays null and the
            // placeholder is used.
            Stream image = phoneContact.GetPicture();
            if (image != null)
            {
                if (setAvatarAction == null)
                {
                    setAvatarAction = () =>
                    {
                        // A known Microsoft issue that the picture is a stream that might not be able to be read.
                        // http://silverlight.net/forums/p/243070/597931.aspx
                        if (image != null && image.CanRead)
                        {
                            try
                            {
                                // Only a successful decode sets Avatar and sends the AvatarImage
                                // notification. A COMException is logged and swallowed, and the
                                // contact keeps the placeholder.
                                nativeContact.Avatar = PictureDecoder.DecodeJpeg(image);
                                NotifyContactPropertyChanged(contactIdPhoneNumber, ContactPropertyKind.AvatarImage);
                            }
                            catch (COMException ex)
                            {
                                ExceptionLogger.Instance.LogExceptionThatMustNotCrash(ex);
                            }
                        }
                    };
                }
                // The decode runs on the UI thread after 100 ms; until then Avatar is null.
                DispatcherHelper.RunDelayedOnUIThread(setAvatarAction, TimeSpan.FromMilliseconds(100));
            }
        }

        private static void GetPhoneNumbers(NativeContact nativeContact, Contact phoneContact)
        {
            // For each kind, the last non-empty number wins. Kinds other than mobile, home and
            // work are ignored.
            foreach (ContactPhoneNumber phoneNumber in phoneContact.PhoneNumbers)
            {
                if (phoneNumber != null && !string.IsNullOrEmpty(phoneNumber.PhoneNumber))
                {
                    switch (phoneNumber.Kind)
                    {
                        case PhoneNumberKind.Mobile:
                            nativeContact.MobileNumber = phoneNumber.PhoneNumber;
                            break;
                        case PhoneNumberKind.Home:
                            nativeContact.HomeNumber = phoneNumber.PhoneNumber;
                            break;
                        case PhoneNumberKind.Work:
                            nativeContact.OfficeNumber = phoneNumber.PhoneNumber;
                            break;
                    }
                }
            }
        }

        private static string CreateContactId(NativeContact nativeContact)
        {
            string contactIdPhoneNumber = null;
            // FirstOrDefault stops at the first number that IsValidPstnNumber accepts, and the out
            // value from that call becomes the id. If none passes, the first non-empty raw number
            // is used instead, and null results when every entry is empty.
            if (string.IsNullOrEmpty(nativeContact.PhoneNumbers.FirstOrDefault(phoneNumber => SkyLibUtils.IsValidPstnNumber(phoneNumber, out contactIdPhoneNumber))))
            {
                // This code allows the user to be shown as a non valid number. Useful when a phone number is stored in a language incompatible with SkyLib 
                contactIdPhoneNumber = nativeContact.PhoneNumbers.FirstOrDefault(s => !string.IsNullOrEmpty(s));
            }
            return contactIdPhoneNumber;
        }

        private void NotifyContactPropertyChanged(string contactId, ContactPropertyKind changedProperty)
        {
            Cyvotra.Common.HashSet<Action<ContactPropertyKind>> propertyChangedActions;

            // Ids that have no observers are skipped silently.
            if (this.contactPropertyChangedActions.TryGetValue(contactId, out propertyChangedActions))
            {
                foreach (Action<ContactPropertyKind> action in propertyChangedActions.ToReadOnlyCollection())
                {
                    action(changedProperty);
                }
            }
        }

        private void NotifyDisplayNameChanged(string contactId)
        {
            Cyvotra.Common.HashSet<Action<string>> actions;
            if (this.displayNameActionsForContact.TryGetValue(contactId, out actions))
            {
                foreach (Action<string> action in actions.ToReadOnlyCollection())
                {
                    // Each callback gets the name read fresh from allNativeContacts.
                    action(this.GetDisplayName(contactId));
                }
            }
        }
        
        #endregion
    }
}
