namespace Cyvotra.Resources {
    using System.Reflection;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class LocationStrings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocationStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Cyvotra.Resources.LocationStrings", typeof(LocationStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string LINK_ACCOUNT_BLOCKED {
            get {
                return ResourceManager.GetString("LINK_ACCOUNT_BLOCKED", resourceCulture);
            }
        }

        public static string LINK_CALL_FORWARDING {
            get {
                return ResourceManager.GetString("LINK_CALL_FORWARDING", resourceCulture);
            }
        }

        public static string LINK_CREATE_ACCOUNT {
            get {
                return ResourceManager.GetString("LINK_CREATE_ACCOUNT", resourceCulture);
            }
        }

        public static string LINK_FORGOT_PASSWORD {
            get {
                return ResourceManager.GetString("LINK_FORGOT_PASSWORD", resourceCulture);
            }
        }

        public static string LINK_HELP {
            get {
                return ResourceManager.GetString("LINK_HELP", resourceCulture);
            }
        }

        public static string LINK_HELP_BETA {
            get {
                return ResourceManager.GetString("LINK_HELP_BETA", resourceCulture);
            }
        }

        public static string LINK_MY_ACCOUNT {
            get {
                return ResourceManager.GetString("LINK_MY_ACCOUNT", resourceCulture);
            }
        }

        public static string LINK_ONLINE_NUMBER {
            get {
                return ResourceManager.GetString("LINK_ONLINE_NUMBER", resourceCulture);
            }
        }

        public static string LINK_CYVOTRA_CREDIT {
            get {
                return ResourceManager.GetString("LINK_CYVOTRA_CREDIT", resourceCulture);
            }
        }

        public static string LINK_VOICEMAIL {
            get {
                return ResourceManager.GetString("LINK_VOICEMAIL", resourceCulture);
            }
        }

        public static string MYINFO_DETAILS {
            get {
                return ResourceManager.GetString("MYINFO_DETAILS", resourceCulture);
            }
        }

        public static string MYINFO_EDIT {
            get {
                return ResourceManager.GetString("MYINFO_EDIT", resourceCulture);
            }
        }

        public static string PARAMETER_ADD_PARTICIPANTS {
            get {
                return ResourceManager.GetString("PARAMETER_ADD_PARTICIPANTS", resourceCulture);
            }
        }

        public static string PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID {
            get {
                return ResourceManager.GetString("PARAMETER_ADD_TO_EXISTING_CONVERSATION_ID", resourceCulture);
            }
        }

        public static string PARAMETER_CALL {
            get {
                return ResourceManager.GetString("PARAMETER_CALL", resourceCulture);
            }
        }

        public static string PARAMETER_CONFERENCE_CALL {
            get {
                return ResourceManager.GetString("PARAMETER_CONFERENCE_CALL", resourceCulture);
            }
        }

        public static string PARAMETER_FALSE {
            get {
                return ResourceManager.GetString("PARAMETER_FALSE", resourceCulture);
            }
        }

        public static string PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID {
            get {
                return ResourceManager.GetString("PARAMETER_FROM_ONE_TO_ONE_CONTACT_ID", resourceCulture);
            }
        }

        public static string PARAMETER_ID {
            get {
                return ResourceManager.GetString("PARAMETER_ID", resourceCulture);
            }
        }

        public static string PARAMETER_INCOMING_CALL {
            get {
                return ResourceManager.GetString("PARAMETER_INCOMING_CALL", resourceCulture);
            }
        }

        public static string PARAMETER_NATIVE_CONTACT {
            get {
                return ResourceManager.GetString("PARAMETER_NATIVE_CONTACT", resourceCulture);
            }
        }

        public static string PARAMETER_NEW_CONVERSATION {
            get {
                return ResourceManager.GetString("PARAMETER_NEW_CONVERSATION", resourceCulture);
            }
        }

        public static string PARAMETER_OID {
            get {
                return ResourceManager.GetString("PARAMETER_OID", resourceCulture);
            }
        }

        public static string PARAMETER_OUTGOING_CALL {
            get {
                return ResourceManager.GetString("PARAMETER_OUTGOING_CALL", resourceCulture);
            }
        }

        public static string PARAMETER_SELECTED_CONTACT_IDS {
            get {
                return ResourceManager.GetString("PARAMETER_SELECTED_CONTACT_IDS", resourceCulture);
            }
        }

        public static string PARAMETER_SKYPEOUT_ADDCONTACT {
            get {
                return ResourceManager.GetString("PARAMETER_SKYPEOUT_ADDCONTACT", resourceCulture);
            }
        }

        public static string PARAMETER_SKYPEOUT_PREPOPULATE_COUNTRY {
            get {
                return ResourceManager.GetString("PARAMETER_SKYPEOUT_PREPOPULATE_COUNTRY", resourceCulture);
            }
        }

        public static string PARAMETER_SKYPEOUT_PREPOPULATE_DIALPREFIX {
            get {
                return ResourceManager.GetString("PARAMETER_SKYPEOUT_PREPOPULATE_DIALPREFIX", resourceCulture);
            }
        }

        public static string PARAMETER_SKYPEOUT_PREPOPULATE_NUMBER {
            get {
                return ResourceManager.GetString("PARAMETER_SKYPEOUT_PREPOPULATE_NUMBER", resourceCulture);
            }
        }

        public static string PARAMETER_TRUE {
            get {
                return ResourceManager.GetString("PARAMETER_TRUE", resourceCulture);
            }
        }

        public static string SOUND_CALL_ENDED {
            get {
                return ResourceManager.GetString("SOUND_CALL_ENDED", resourceCulture);
            }
        }

        public static string SOUND_CALL_INITIATED {
            get {
                return ResourceManager.GetString("SOUND_CALL_INITIATED", resourceCulture);
            }
        }

        public static string SOUND_INCOMING_CALL {
            get {
                return ResourceManager.GetString("SOUND_INCOMING_CALL", resourceCulture);
            }
        }

        public static string SOUND_LOGIN {
            get {
                return ResourceManager.GetString("SOUND_LOGIN", resourceCulture);
            }
        }

        public static string SOUND_LOGOUT {
            get {
                return ResourceManager.GetString("SOUND_LOGOUT", resourceCulture);
            }
        }

        public static string SOUND_MESSAGE_RECEIVED {
            get {
                return ResourceManager.GetString("SOUND_MESSAGE_RECEIVED", resourceCulture);
            }
        }

        public static string SOUND_OUTGOING_CALL {
            get {
                return ResourceManager.GetString("SOUND_OUTGOING_CALL", resourceCulture);
            }
        }

        public static string VIEW_ATTRIBUTIONS {
            get {
                return ResourceManager.GetString("VIEW_ATTRIBUTIONS", resourceCulture);
            }
        }

        public static string VIEW_BLOCKED_CONTACTS {
            get {
                return ResourceManager.GetString("VIEW_BLOCKED_CONTACTS", resourceCulture);
            }
        }

        public static string VIEW_CONTACT_REQUEST {
            get {
                return ResourceManager.GetString("VIEW_CONTACT_REQUEST", resourceCulture);
            }
        }

        public static string VIEW_CONTACTS_SEARCH {
            get {
                return ResourceManager.GetString("VIEW_CONTACTS_SEARCH", resourceCulture);
            }
        }

        public static string VIEW_CONTACTSELECTION {
            get {
                return ResourceManager.GetString("VIEW_CONTACTSELECTION", resourceCulture);
            }
        }

        public static string VIEW_CONVERSATION {
            get {
                return ResourceManager.GetString("VIEW_CONVERSATION", resourceCulture);
            }
        }

        public static string VIEW_DEBUG {
            get {
                return ResourceManager.GetString("VIEW_DEBUG", resourceCulture);
            }
        }

        public static string VIEW_DIALPAD {
            get {
                return ResourceManager.GetString("VIEW_DIALPAD", resourceCulture);
            }
        }

        public static string VIEW_GROUP_CONVERSATION {
            get {
                return ResourceManager.GetString("VIEW_GROUP_CONVERSATION", resourceCulture);
            }
        }

        public static string VIEW_HOME_SCREEN {
            get {
                return ResourceManager.GetString("VIEW_HOME_SCREEN", resourceCulture);
            }
        }

        public static string VIEW_LOGIN {
            get {
                return ResourceManager.GetString("VIEW_LOGIN", resourceCulture);
            }
        }

        public static string VIEW_LOGOUT {
            get {
                return ResourceManager.GetString("VIEW_LOGOUT", resourceCulture);
            }
        }

        public static string VIEW_MYINFO {
            get {
                return ResourceManager.GetString("VIEW_MYINFO", resourceCulture);
            }
        }

        public static string VIEW_SET_TOPIC {
            get {
                return ResourceManager.GetString("VIEW_SET_TOPIC", resourceCulture);
            }
        }

        public static string VIEW_SETTINGS {
            get {
                return ResourceManager.GetString("VIEW_SETTINGS", resourceCulture);
            }
        }

        public static string VIEW_SKYPEOUTCONTACT {
            get {
                return ResourceManager.GetString("VIEW_SKYPEOUTCONTACT", resourceCulture);
            }
        }

        public static string VIEW_SPLASH {
            get {
                return ResourceManager.GetString("VIEW_SPLASH", resourceCulture);
            }
        }
    }
}
