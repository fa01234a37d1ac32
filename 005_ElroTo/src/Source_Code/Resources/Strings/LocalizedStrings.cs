namespace Cyvotra.Resources
{
    /// <summary>
    /// The texts that the application shows, in plain English.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// Initializes a new instance of the LocalizedStrings class (as StringResources holds one).
        /// </summary>
        public LocalizedStrings()
        {
        }

        /// <summary>
        /// Gets the text "add number".
        /// </summary>
        public static string AddNumberPageTitle
        {
            get { return "add number"; }
        }

        /// <summary>
        /// Gets the text "accept".
        /// </summary>
        public static string ApplicationBarButton_AcceptFriendRequest
        {
            get { return "accept"; }
        }

        /// <summary>
        /// Gets the text "add contact".
        /// </summary>
        public static string ApplicationBarButton_AddContact
        {
            get { return "add contact"; }
        }

        /// <summary>
        /// Gets the text "add people".
        /// </summary>
        public static string ApplicationBarButton_AddPeople
        {
            get { return "add people"; }
        }

        /// <summary>
        /// Gets the text "call".
        /// </summary>
        public static string ApplicationBarButton_AudioCall
        {
            get { return "call"; }
        }

        /// <summary>
        /// Gets the text "block".
        /// </summary>
        public static string ApplicationBarButton_Block
        {
            get { return "block"; }
        }

        /// <summary>
        /// Gets the text "cancel".
        /// </summary>
        public static string ApplicationBarButton_Cancel
        {
            get { return "cancel"; }
        }

        /// <summary>
        /// Gets the text "dial pad".
        /// </summary>
        public static string ApplicationBarButton_Dialpad
        {
            get { return "dial pad"; }
        }

        /// <summary>
        /// Gets the text "save".
        /// </summary>
        public static string ApplicationBarButton_Save
        {
            get { return "save"; }
        }

        /// <summary>
        /// Gets the text "send".
        /// </summary>
        public static string ApplicationBarButton_SendMessage
        {
            get { return "send"; }
        }

        /// <summary>
        /// Gets the text "set topic".
        /// </summary>
        public static string ApplicationBarButton_SetTopic
        {
            get { return "set topic"; }
        }

        /// <summary>
        /// Gets the text "new chat".
        /// </summary>
        public static string ApplicationBarButton_StartConversation
        {
            get { return "new chat"; }
        }

        /// <summary>
        /// Gets the text "video call".
        /// </summary>
        public static string ApplicationBarButton_VideoCall
        {
            get { return "video call"; }
        }

        /// <summary>
        /// Gets the text "block".
        /// </summary>
        public static string ApplicationBarMenuItem_Block
        {
            get { return "block"; }
        }

        /// <summary>
        /// Gets the text "edit".
        /// </summary>
        public static string ApplicationBarMenuItem_Edit
        {
            get { return "edit"; }
        }

        /// <summary>
        /// Gets the text "leave conversation".
        /// </summary>
        public static string ApplicationBarMenuItem_LeaveConversation
        {
            get { return "leave conversation"; }
        }

        /// <summary>
        /// Gets the text "mark all as read".
        /// </summary>
        public static string ApplicationBarMenuItem_MarkAllRead
        {
            get { return "mark all as read"; }
        }

        /// <summary>
        /// Gets the text "resend contact request".
        /// </summary>
        public static string ApplicationBarMenuItem_ResendAddContact
        {
            get { return "resend contact request"; }
        }

        /// <summary>
        /// Gets the text "settings".
        /// </summary>
        public static string ApplicationBarMenuItem_Settings
        {
            get { return "settings"; }
        }

        /// <summary>
        /// Gets the text "sign out".
        /// </summary>
        public static string ApplicationBarMenuItem_SignOut
        {
            get { return "sign out"; }
        }

        /// <summary>
        /// Gets the text "view blocked contacts".
        /// </summary>
        public static string ApplicationBarMenuItem_ViewBlocked
        {
            get { return "view blocked contacts"; }
        }

        /// <summary>
        /// Gets the text "Block {0}? You won't get calls or messages from this contact.".
        /// </summary>
        public static string BlockContactCyvotraNameOnlyWarningText
        {
            get { return "Block {0}? You won't get calls or messages from this contact."; }
        }

        /// <summary>
        /// Gets the text "Block {0} ({1})? You won't get calls or messages from this contact.".
        /// </summary>
        public static string BlockContactWarningText
        {
            get { return "Block {0} ({1})? You won't get calls or messages from this contact."; }
        }

        /// <summary>
        /// Gets the text "cancel".
        /// </summary>
        public static string ButtonTextCancel
        {
            get { return "cancel"; }
        }

        /// <summary>
        /// Gets the text "ok".
        /// </summary>
        public static string ButtonTextOk
        {
            get { return "ok"; }
        }

        /// <summary>
        /// Gets the text "The call could not be made: the phone number is not valid.".
        /// </summary>
        public static string CallFailedForInvalidPhoneNumber
        {
            get { return "The call could not be made: the phone number is not valid."; }
        }

        /// <summary>
        /// Gets the text "The call could not be made: there is no network connection.".
        /// </summary>
        public static string CallFailedForNoNetwork
        {
            get { return "The call could not be made: there is no network connection."; }
        }

        /// <summary>
        /// Gets the text "chat".
        /// </summary>
        public static string ChatMessages
        {
            get { return "chat"; }
        }

        /// <summary>
        /// Gets the text "{0} is blocked. Unblock this contact?".
        /// </summary>
        public static string ContactIsBlocked
        {
            get { return "{0} is blocked. Unblock this contact?"; }
        }

        /// <summary>
        /// Gets the text "Hi {0}, I'd like to add you as a contact.".
        /// </summary>
        public static string ContactRequestPage_RequestMessage
        {
            get { return "Hi {0}, I'd like to add you as a contact."; }
        }

        /// <summary>
        /// Gets the text "all".
        /// </summary>
        public static string ContactsAllFilter
        {
            get { return "all"; }
        }

        /// <summary>
        /// Gets the text "online".
        /// </summary>
        public static string ContactsOnlineFilter
        {
            get { return "online"; }
        }

        /// <summary>
        /// Gets the text "There are no contacts in your phone book.".
        /// </summary>
        public static string ContactsPageAddressBookEmpty
        {
            get { return "There are no contacts in your phone book."; }
        }

        /// <summary>
        /// Gets the text "Type a message here".
        /// </summary>
        public static string ContactsPageIMTextBoxWatermark
        {
            get { return "Type a message here"; }
        }

        /// <summary>
        /// Gets the text "None of your contacts is online.".
        /// </summary>
        public static string ContactsPageOnlineContactsEmpty
        {
            get { return "None of your contacts is online."; }
        }

        /// <summary>
        /// Gets the text "phone book".
        /// </summary>
        public static string ContactsPhoneBookFilter
        {
            get { return "phone book"; }
        }

        /// <summary>
        /// Gets the text "Away".
        /// </summary>
        public static string ContactsProfilePageAvailabilityAway
        {
            get { return "Away"; }
        }

        /// <summary>
        /// Gets the text "Do not disturb".
        /// </summary>
        public static string ContactsProfilePageAvailabilityDoNotDisturb
        {
            get { return "Do not disturb"; }
        }

        /// <summary>
        /// Gets the text "Offline".
        /// </summary>
        public static string ContactsProfilePageAvailabilityOffline
        {
            get { return "Offline"; }
        }

        /// <summary>
        /// Gets the text "Online".
        /// </summary>
        public static string ContactsProfilePageAvailabilityOnline
        {
            get { return "Online"; }
        }

        /// <summary>
        /// Gets the text "Contact request pending".
        /// </summary>
        public static string ContactsProfilePagePendingContactRequest
        {
            get { return "Contact request pending"; }
        }

        /// <summary>
        /// Gets the text "live".
        /// </summary>
        public static string ConversationPageLivePivotHeader
        {
            get { return "live"; }
        }

        /// <summary>
        /// Gets the text "You will now be taken to the website to create a new account.".
        /// </summary>
        public static string CreateAccountNotification
        {
            get { return "You will now be taken to the website to create a new account."; }
        }

        /// <summary>
        /// Gets the text "edit number".
        /// </summary>
        public static string EditNumberPageTitle
        {
            get { return "edit number"; }
        }

        /// <summary>
        /// Gets the text "Empty group".
        /// </summary>
        public static string EmptyGroup
        {
            get { return "Empty group"; }
        }

        /// <summary>
        /// Gets the text "contacts".
        /// </summary>
        public static string HomeContacts
        {
            get { return "contacts"; }
        }

        /// <summary>
        /// Gets the text "messages".
        /// </summary>
        public static string HomeMessages
        {
            get { return "messages"; }
        }

        /// <summary>
        /// Gets the text "You have no contacts yet. Tap add to find people.".
        /// </summary>
        public static string HomePageEmptyContactList
        {
            get { return "You have no contacts yet. Tap add to find people."; }
        }

        /// <summary>
        /// Gets the text "Connected".
        /// </summary>
        public static string HomePageNetWorkStatusAvailable
        {
            get { return "Connected"; }
        }

        /// <summary>
        /// Gets the text "Not connected".
        /// </summary>
        public static string HomePageNetWorkStatusNotConnected
        {
            get { return "Not connected"; }
        }

        /// <summary>
        /// Gets the text "Opening the link will end your call. Continue?".
        /// </summary>
        public static string HyperlinkClickedDuringCall
        {
            get { return "Opening the link will end your call. Continue?"; }
        }

        /// <summary>
        /// Gets the text "Your account has been suspended.".
        /// </summary>
        public static string LoginPageErrorMsgAccountSuspended
        {
            get { return "Your account has been suspended."; }
        }

        /// <summary>
        /// Gets the text "The Cyvotra Name or password you entered is incorrect.".
        /// </summary>
        public static string LoginPageErrorMsgIncorrectNameOrPwd
        {
            get { return "The Cyvotra Name or password you entered is incorrect."; }
        }

        /// <summary>
        /// Gets the text "Sign in failed".
        /// </summary>
        public static string LoginPageErrorMsgLoginFailed
        {
            get { return "Sign in failed"; }
        }

        /// <summary>
        /// Gets the text "Sign in failed because of a network problem. Please try again.".
        /// </summary>
        public static string LoginPageErrorMsgNetworkError
        {
            get { return "Sign in failed because of a network problem. Please try again."; }
        }

        /// <summary>
        /// Gets the text "Me".
        /// </summary>
        public static string MessageSentByMeDisplayName
        {
            get { return "Me"; }
        }

        /// <summary>
        /// Gets the text "edit".
        /// </summary>
        public static string MyInfo_Edit
        {
            get { return "edit"; }
        }

        /// <summary>
        /// Gets the text "The picture library cannot be opened while the phone is connected to a computer.".
        /// </summary>
        public static string PictureLibraryUnavailable
        {
            get { return "The picture library cannot be opened while the phone is connected to a computer."; }
        }

        /// <summary>
        /// Gets the text "help".
        /// </summary>
        public static string SettingsPage_HelpText
        {
            get { return "help"; }
        }

        /// <summary>
        /// Gets the text "http://www.cyvotra.com/help/windowsphone".
        /// </summary>
        public static string SettingsPage_HelpUri
        {
            get { return "http://www.cyvotra.com/help/windowsphone"; }
        }

        /// <summary>
        /// Gets the text "Version {0}".
        /// </summary>
        public static string SettingsPage_Version
        {
            get { return "Version {0}"; }
        }

        /// <summary>
        /// Gets the text "Unknown number".
        /// </summary>
        public static string UnknownNumber
        {
            get { return "Unknown number"; }
        }
    }
}
