using System;
using SkyLibInterop;


namespace ComSkyLib
{
    /// <summary>
    /// Object representing a a Cyvotra <see href="http://www.microsoft.com/middleeast/cyvotra/video-messages/overview.aspx">video message</see>.
    /// </summary>
    /// <remarks>
    /// <para>This COM component is called VIDEOMESSAGE.</para>
    /// <para>This COM component is exposed in the API as ISKYPE::<see cref="Cyvotra.get_VideoMessage">VideoMessage</see>.</para>
    /// </remarks>
    public class VideoMessage : ObjectInterface
    {
        /// <summary>
        /// Internal field, not only a property, because Message.GetVideoMessage passes it by ref,
        /// and C# cannot pass a property by ref.
        /// </summary>
        internal SkyLibInterop.IVideoMessage m_NativeVideoMessage;
        /// <summary>
        /// The wrapper holds the proxy strongly; the proxy holds the wrapper only weakly.
        /// </summary>
        internal VideoMessage.VideoMessageListenerProxy m_VideoMessageListener;
        /// <summary>
        /// Event that is raised when the object receives a video thumbnail.
        /// </summary>
        public event VideoMessage.OnThumbnailPathEvent ThumbnailPathEvent;



        #region Standard API functions
        internal SkyLibInterop.IVideoMessage NativeVideoMessage
        {
            get
            {
                return m_NativeVideoMessage;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public VideoMessage()
            : base(Utility.cyvotraFactory.VideoMessage479())
        {
            // The as cast gives null for a non-matching native object, and SetListener below would
            // then throw NullReferenceException.
            m_NativeVideoMessage = NativeObject as SkyLibInterop.IVideoMessage;

            // Must come after m_NativeVideoMessage is assigned, because the next line registers
            // the proxy through it.
            m_VideoMessageListener = new ComSkyLib.VideoMessage.VideoMessageListenerProxy(this);
            // Registered in the constructor so a thumbnail requested later always has a listener.
            // Notifications arriving with no subscriber are dropped.
            NativeVideoMessage.SetListener(m_VideoMessageListener);
        }
        #endregion

        /// <summary>Status of the message</summary>
        public STATUS Status
        {
            get
            {
                // STATUS ranges over 0..8, and other codes pass through the cast unnamed.
                return (STATUS)GetIntProperty(PROPKEY.VIDEOMESSAGE_STATUS);
            }
        }

        /// <summary>VoD status of the message</summary>
        public VOD_STATUS VodStatus
        {
            get
            {
                // Values 0..2; VOD_PLAYABLE is the only state documented as ready for download.
                return (VOD_STATUS)GetIntProperty(PROPKEY.VIDEOMESSAGE_VOD_STATUS);
            }
        }

        /// <summary>Path in the cloud</summary>
        public string VodPath
        {
            get
            {
                return GetStrProperty(PROPKEY.VIDEOMESSAGE_VOD_PATH);
            }
        }

        /// <summary>
        /// Path to the local file containing the message.
        /// </summary>
        /// <remarks>
        /// If the file doesn't exist, sets ERROR 1063 (file not found).
        /// </remarks>
        public string LocalPath
        {
            get
            {
                // Returned as stored. Per the remarks, a missing file is reported through an error
                // code, so check existence before opening.
                return GetStrProperty(PROPKEY.VIDEOMESSAGE_LOCAL_PATH);
            }
        }

        /// <summary>URI to be sent to IM</summary>
        public string PublicLink
        {
            get
            {
                return GetStrProperty(PROPKEY.VIDEOMESSAGE_PUBLIC_LINK);
            }
        }

        /// <summary>Upload/download progress</summary>
        public uint Progress
        {
            get
            {
                // A raw number, returned without scaling.
                return GetIntProperty(PROPKEY.VIDEOMESSAGE_PROGRESS);
            }
        }

        /// <summary>Title of the message</summary>
        public string Title
        {
            get
            {
                return GetStrProperty(PROPKEY.VIDEOMESSAGE_TITLE);
            }
        }

        /// <summary>Description of the message</summary>
        public string Description
        {
            get
            {
                return GetStrProperty(PROPKEY.VIDEOMESSAGE_DESCRIPTION);
            }
        }

        /// <summary>Author of the message</summary>
        public string Author
        {
            get
            {
                return GetStrProperty(PROPKEY.VIDEOMESSAGE_AUTHOR);
            }
        }

        /// <summary>Timestamp</summary>
        public uint CreationTimestamp
        {
            get
            {
                return GetIntProperty(PROPKEY.VIDEOMESSAGE_CREATION_TIMESTAMP);
            }
        }

        /// <summary>
        /// Triggers retrieval of the video's thumbnail.
        /// </summary>
        /// <remarks>
        /// The VIDEOMESSAGE_LOCAL_PATH property will be filled and a THUMBNAIL_PATH notification will be generated when the operation is completed.
        /// </remarks>
        public void GetThumbnail()
        {
            // Completion arrives later through ThumbnailPathEvent. Subscribe before calling, since
            // the proxy drops notifications that have no subscriber.
            NativeVideoMessage.GetThumbnail477();
        }

        /// <summary>
        /// Prepares the object for playback.
        /// </summary>
        public void PrepareForPlay()
        {
            NativeVideoMessage.PrepareForPlay478();
        }




        #region Listener proxy
        /// <summary>
        /// Forwards native thumbnail callbacks to the owning VideoMessage without keeping that
        /// owner alive.
        /// </summary>
        internal class VideoMessageListenerProxy : IVideoMessageListener
        {

            /// <summary>
            /// Weak, so the native object's hold on this proxy does not keep the VideoMessage
            /// wrapper from being garbage-collected.
            /// </summary>
            private WeakReference m_WeakRef;

            public VideoMessageListenerProxy(ComSkyLib.VideoMessage owner)
            {
                m_WeakRef = new WeakReference(owner);
            }


            /// <summary>
            /// If the wrapper has already been collected or no handler is subscribed, the
            /// notification is discarded.
            /// </summary>
            void IVideoMessageListener.OnThumbnailPath(string localPath)
            {
                // Check if our owner is still there
                if (m_WeakRef.IsAlive)
                {
                    ComSkyLib.VideoMessage target = m_WeakRef.Target as ComSkyLib.VideoMessage;

                    if (target.ThumbnailPathEvent != null)
                    {
                        OnThumbnailPathEventArgs args = new OnThumbnailPathEventArgs();

                        // A null path from the native side becomes string.Empty, so handlers never
                        // see null.
                        args.localPath = (localPath != null ? localPath : string.Empty);

                        // Handlers run inside the native callback. An exception from one leaves
                        // this method and stops the remaining handlers.
                        target.ThumbnailPathEvent(target, args);
                    }
                }
            }

        }
        #endregion

        #region Custom Event Args

        /// <summary>
        /// Class for OnThumbnailPathEvent event arguments.
        /// </summary>
        public class OnThumbnailPathEventArgs : System.EventArgs
        {
            /// <summary>Path to the local thumbnail file</summary>
            public string localPath { get; set; }
        }

        /// <summary>
        /// Handler for the ThumbnailPathEvent event.
        /// </summary>
        public delegate void OnThumbnailPathEvent(VideoMessage sender, VideoMessage.OnThumbnailPathEventArgs e);
        #endregion

        #region Enums

		/// <summary>
        /// Values for the ComSkyLib.VideoMessage.Status property.
        /// </summary>
        public enum STATUS
        {
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_BLANK</para>
            /// </summary>
            BLANK = 0,
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_RECORDED</para>
            /// </summary>
            RECORDED = 1,
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_UPLOADING</para>
            /// </summary>
            UPLOADING = 2,
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_UPLOADED</para>
            /// </summary>
            UPLOADED = 3,
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_FAILED</para>
            /// </summary>
            FAILED = 4,
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_CANCELED</para>
            /// </summary>
            CANCELED = 5,
            /// <summary>
            /// Indicates the maximum allowed size has been exceeded. 
            /// <para>Alias: VM_STATUS_INVALID</para>
            /// </summary>
            INVALID = 6,
            /// <summary>
            /// None.
            /// <para>Alias: VM_STATUS_DELETED</para>
            /// </summary>
            DELETED = 7,
            /// <summary>
            /// Indicates the maximum storage time for unopened Video Message has been exceeded.
            /// <para>Alias: VM_STATUS_EXPIRED</para>
            /// </summary>
            EXPIRED = 8
        }


        /// <summary>
        /// Values for the ComSkyLib.VideoMessage.VodStatus property.
        /// </summary>
        public enum VOD_STATUS
        {
            /// <summary>
            /// None.
            /// <para>Alias: VOD_NOT_AVAILABLE</para>
            /// </summary>
            VOD_NOT_AVAILABLE = 0,
            /// <summary>
            /// None.
            /// <para>Alias: VOD_CONVERTING</para>
            /// </summary>
            VOD_CONVERTING = 1,
            /// <summary>
            /// The VOD version of the message is good for download.
            /// <para>Alias: VOD_PLAYABLE</para>
            /// </summary>
            VOD_PLAYABLE = 2
        }

        #endregion
    }
}
