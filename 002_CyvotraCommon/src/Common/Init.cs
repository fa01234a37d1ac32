namespace Cyvotra.Common
{
    /// <summary>
    /// Constants going to be using in this solution.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The name of the test call contact.
        /// </summary>
        public const string CyvotraTestCall = "echo123";

        /// <summary>
        /// Gets the login timeout (in seconds).
        /// </summary>
        /// <value>The login timeout (in seconds).</value>
        public static int LoginTimeout { get; internal set; } = 60;

        /// <summary>
        /// Gets the min passwords char count.
        /// </summary>
        /// <value>The min passwords char count.</value>
        public static int MinSignInPasswordCharCount { get; internal set; } = 3;

        /// <summary>
        /// Gets the min username char count.
        /// </summary>
        /// <value>The min username char count.</value>
        public static int MinUsernameCharCount { get; internal set; } = 1;

        /// <summary>
        /// Gets the fake sent message oid.
        /// </summary>
        public static uint FakeMessageOid { get; internal set; } = 0;

        /// <summary>
        /// The large account avatar size.
        /// </summary>
        public static int LargeAccountAvatarSize { get; internal set; } = 256;

        /// <summary>
        /// The small account avatar size.
        /// </summary>
        public static int SmallAccountAvatarSize { get; internal set; } = 96;

        /// <summary>
        /// Size of Avatar Editor Control.
        /// </summary>
        public static int PhotoChooserFrameSize { get; internal set; } = 400;

        /// <summary>
        /// This is the default quality for JPEG encoding. Like the other settable values here, it
        /// can be changed only from inside this assembly, and callers read its current value at run
        /// time. The const CyvotraTestCall, by contrast, is copied into callers when they compile,
        /// so changing it needs those callers rebuilt.
        /// </summary>
        public static int DefaultJpegQualityLevel { get; internal set; } = 85;

        /// <summary>
        /// Number of most recent messages in Conversation (Chats) per page.
        /// </summary>
        public static int NumberOfMessagesPerPage { get; internal set; } = 20;

        /// <summary>
        /// Number of Recent Conversations to load on every PageLoad Cue, or if the User
        /// scrolls down the conversations (Chats) list.
        /// </summary>
        public static int NumberOfConversationsPerPage { get; internal set; } = 20;

        /// <summary>
        /// The login sound id.
        /// </summary>
        public static uint LoginSoundID { get; internal set; } = 100;

        /// <summary>
        /// The logout sound id.
        /// </summary>
        public static uint LogoutSoundID { get; internal set; } = 101;

        /// <summary>
        /// The toast notification display duration for
        /// login/logout etc... messages.
        /// </summary>
        public static double ToastNotificationDurationInSeconds { get; internal set; } = 3;

        /// <summary>
        /// The Max number of lines per text block to fit into the available space.
        /// </summary>
        public static uint MaxNumberOfLinesPerTextBlock { get; internal set; } = 20;

        /// <summary>
        /// When a guest is joining a conversation with a hidden PSTN number, the chat2 "MemberObject.Identity"
        /// will be passed in with a hard coded value, which we later use to detect hidden PSTN numbers.
        /// </summary>
        public static string ContactUndisclosedPstn { get; internal set; } = "undisclosed_pstn:";

        /// <summary>
        /// Token which represents a phone's platform, and
        /// required for sending push notifications.
        /// </summary>
        public static string WindowsPhonePlatformID { get; internal set; } = "1402";

        /// <summary>
        /// Value needed by the Roaming Skylib/Native Code to
        /// register Push notification for WP platform.
        /// </summary>
        public static string WindowsPhoneOptionalUIString { get; internal set; } = "Cyvotra for Windows Phone";

        /// <summary>
        /// Among the most viewed/enterable pages (Favourites , Home, Chat, Call)
        /// The Maximum number of ViewModels that the app should create to ensure
        /// There is no performance issues.
        /// </summary>
        public static uint MaximumNumberOfViewModelsCached { get; internal set; } = 5;
    }

    /// <summary>
    /// Creates ApplicationVersion, the current application version.
    /// </summary>
    public static class ApplicationVersion
    {
        /// <summary>
        /// Gets the version number.
        /// Assuming the Xml structure is :
        /// <code>
        /// <App ApplicationIcon="Assets/ApplicationIcon.png" Version="1.0.2.0">
        /// </code>
        /// Property returns Version attribute value.
        /// </summary>
        /// <value>The version number.</value>
        public static string Version => System.Xml.Linq.XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("Version").Value;
    }
}
