using System;
using SkyLibInterop;


namespace ComSkyLib
{
    /// <summary>
    /// Object representing a Cyvotra voicemail.
    /// </summary>
    /// <remarks>
    /// <para>This COM component is called VOICEMAIL.</para>
    /// <para>This COM component is exposed in the API as ISKYPE::<see cref="Cyvotra.get_Voicemail">Voicemail</see>.</para>
    /// </remarks>
    public class Voicemail : ObjectInterface
    {
        /// <summary>
        /// Internal field, not only a property, because Message.GetVoiceMessage passes it by ref,
        /// which a property cannot be.
        /// </summary>
        internal SkyLibInterop.IVoicemail m_NativeVoicemail;



        #region Standard API functions
        internal SkyLibInterop.IVoicemail NativeVoicemail
        {
            get
            {
                return m_NativeVoicemail;
            }
        }
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Voicemail()
            : base(Utility.cyvotraFactory.Voicemail490())
        {
            // The as cast gives null instead of throwing, so a wrong native type only surfaces at
            // the first action call.
            m_NativeVoicemail = NativeObject as SkyLibInterop.IVoicemail;
        }
        #endregion

        #region Getters

        /// <summary>Message type</summary>
        public TYPE Type
        {
            get
            {
                // TYPE members are declared out of numeric order (DEFAULT_GREETING 4 before
                // CUSTOM_GREETING 2); only the numbers matter for this cast.
                return (TYPE)GetIntProperty(PROPKEY.VM_TYPE);
            }
        }

        /// <summary>Skypename</summary>
        public string PartnerHandle
        {
            get
            {
                return GetStrProperty(PROPKEY.VM_PARTNER_HANDLE);
            }
        }

        /// <summary>Caller's DisplayName</summary>
        public string PartnerDispname
        {
            get
            {
                return GetStrProperty(PROPKEY.VM_PARTNER_DISPNAME);
            }
        }

        /// <summary>Status</summary>
        public STATUS Status
        {
            get
            {
                // STATUS runs from 1 to 16, and a native 0 comes back unnamed. Per the BLANK docs,
                // a new voicemail starts in RECORDING, not BLANK.
                return (STATUS)GetIntProperty(PROPKEY.VM_STATUS);
            }
        }

        /// <summary>The reason the voicemail could not reach the state specified by STATUS.</summary>
        public FAILUREREASON FailureReason
        {
            get
            {
                // FAILUREREASON starts at 1, so a native 0 has no name; switches need a default
                // branch.
                return (FAILUREREASON)GetIntProperty(PROPKEY.VM_FAILUREREASON);
            }
        }

        /// <summary>Message label or title</summary>
        public string Subject
        {
            get
            {
                return GetStrProperty(PROPKEY.VM_SUBJECT);
            }
        }

        /// <summary>Timestamp</summary>
        public uint Timestamp
        {
            get
            {
                return GetIntProperty(PROPKEY.VM_TIMESTAMP);
            }
        }

        /// <summary>Expected/actual duration</summary>
        public uint Duration
        {
            get
            {
                // A raw number, returned without unit conversion; AllowedDuration below is read
                // the same way.
                return GetIntProperty(PROPKEY.VM_DURATION);
            }
        }

        /// <summary>Maximum allowed duration</summary>
        public uint AllowedDuration
        {
            get
            {
                return GetIntProperty(PROPKEY.VM_ALLOWED_DURATION);
            }
        }

        /// <summary>Playback progress</summary>
        public uint PlaybackProgress
        {
            get
            {
                // A raw progress value, returned as stored.
                return GetIntProperty(PROPKEY.VM_PLAYBACK_PROGRESS);
            }
        }

        /// <summary>Conversation ID</summary>
        public uint ConvoId
        {
            get
            {
                // A numeric conversation ID, not a wrapper.
                return GetIntProperty(PROPKEY.VM_CONVO_ID);
            }
        }

        /// <summary>This Voicemail object a GUID.</summary>
        /// <remarks>
        /// This property has <see cref="PROPTYPE.BINARY"/> data type, which means it may contain binary data and may contain zero bytes.
        /// Please consult <see cref="GetBinProperty(PROPKEY)">GetBinProperty</see>, <see cref="GetBinProperty(PROPKEY, uint)">GetBinProperty</see>, 
        /// <see cref="GetStrProperty">GetStrProperty</see> and <see cref="GetStrProperty">GetBinProperty</see> functions for more information.
        /// </remarks>
        public byte[] ChatmsgGuid
        {
            get
            {
                // Binary data, which may contain zero bytes, so it is read as bytes rather than a
                // string.
                return GetBinProperty(PROPKEY.VM_CHATMSG_GUID);
            }
        }

        #endregion

        #region Actions

        /// <summary>Cancel a download, upload, playback or recording.</summary>
        public bool Cancel()
        {
            // One call covers whichever transfer, playback or recording is running. The native
            // boolean is returned unchanged.
            bool ret = NativeVoicemail.Cancel480();
            return ret;
        }

        /// <summary>Do I have permission to use the voicemail service.</summary>
        /// <returns><b>true</b> on success, otherwise <b>false</b></returns>
        /// <remarks>
        /// Only for Personal Edition (cyvotra.com). When an account does not have the permission, cyvotra.com will not show Voicemail service.
        /// </remarks>
        public bool CheckPermission()
        {
            // The native boolean is the only result; no permission state is cached in this
            // wrapper.
            bool ret = NativeVoicemail.CheckPermission483();
            return ret;
        }

        /// <summary>Delete voicemail.</summary>
        public bool Delete()
        {
            bool ret = NativeVoicemail.Delete481();
            return ret;
        }

        /// <summary>Forward this voicemail to the specified contacts.</summary>
        public bool ForwardToContacts(uint[] contactObjectIDList)
        {
            // The ID array goes straight to the native call. This wrapper does not check it for
            // null, empty or duplicate entries.
            bool ret = NativeVoicemail.ForwardToContacts489(contactObjectIDList);
            return ret;
        }

        /// <summary>Forward this voicemail to the specified groups.</summary>
        public bool ForwardToGroups(uint[] groupObjectIDList)
        {
            // Passed unchanged like ForwardToContacts, with no checks on groupObjectIDList.
            bool ret = NativeVoicemail.ForwardToGroups487(groupObjectIDList);
            return ret;
        }

        /// <summary>Retrieve events log which voicemail participated.</summary>
        public uint GetEventId()
        {
            // Returns a numeric event ID, not an event object.
            uint ret = NativeVoicemail.GetEventId485();
            return ret;
        }

        /// <summary>Start playback.</summary>
        public bool StartPlayback()
        {
            bool ret = NativeVoicemail.StartPlayback484();
            return ret;
        }
        /// <summary>Start recording.</summary>
        public bool StartRecording()
        {
            // Pair with StopRecording. Each returns the native boolean, and Status shows the
            // resulting state.
            bool ret = NativeVoicemail.StartRecording488();
            return ret;
        }

        /// <summary>Stop playback.</summary>
        public bool StopPlayback()
        {
            // Pair with StartPlayback. PlaybackProgress and Status show where playback stopped.
            bool ret = NativeVoicemail.StopPlayback482();
            return ret;
        }

        /// <summary>Stop recording.</summary>
        public bool StopRecording()
        {
            bool ret = NativeVoicemail.StopRecording486();
            return ret;
        }
        #endregion

        #region Enums
		/// <summary>
        /// Values for the ComSkyLib.Voicemail.FailureReason property.
        /// </summary>
        public enum FAILUREREASON
        {
            /// <summary>
            /// Other error.
            /// <para>Alias: VOICEMAIL_MISC_ERROR</para>
            /// </summary>
            MISC_ERROR = 1,
            /// <summary>
            /// <para>Alias: VOICEMAIL_CONNECT_ERROR</para>
            /// </summary>
            CONNECT_ERROR = 2,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_NO_VOICEMAIL_CAPABILITY</para>
            /// </summary>
            NO_VOICEMAIL_CAPABILITY = 3,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_NO_SUCH_VOICEMAIL</para>
            /// </summary>
            NO_SUCH_VOICEMAIL = 4,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_FILE_READ_ERROR</para>
            /// </summary>
            FILE_READ_ERROR = 5,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_FILE_WRITE_ERROR</para>
            /// </summary>
            FILE_WRITE_ERROR = 6,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_RECORDING_ERROR</para>
            /// </summary>
            RECORDING_ERROR = 7,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_PLAYBACK_ERROR</para>
            /// </summary>
            PLAYBACK_ERROR = 8,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_NO_PERMISSION</para>
            /// </summary>
            NO_PERMISSION = 9,
            /// <summary>Voicemail target account disabled Voicemail service.
            /// <para>Alias: VOICEMAIL_RECEIVER_DISABLED_VOICEMAIL</para>
            /// </summary>
            RECEIVER_DISABLED_VOICEMAIL = 10,
            /// <summary>Voicemail target account did not permit sending voicemail to this account.
            /// <para>Alias: VOICEMAIL_SENDER_NOT_AUTHORIZED</para>
            /// </summary>
            SENDER_NOT_AUTHORIZED = 11,
            /// <summary>Sender blocked account of receiver.
            /// <para>Alias: VOICEMAIL_SENDER_BLOCKED</para>
            /// </summary>
            SENDER_BLOCKED = 12
        }


        /// <summary>
        /// Values for the ComSkyLib.Voicemail.Status property.
        /// </summary>
        public enum STATUS
        {
            /// <summary>
            /// Local message that has not started downloading yet.
            /// <para>Alias: VOICEMAIL_NOTDOWNLOADED</para>
            /// </summary>
            NOTDOWNLOADED = 1,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_DOWNLOADING</para>
            /// </summary>
            DOWNLOADING = 2,


            /// <summary>Local message that has not been accessed yet.
            /// <para>Alias: VOICEMAIL_UNPLAYED</para>
            /// </summary>
            UNPLAYED = 3,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_BUFFERING</para>
            /// </summary>
            BUFFERING = 4,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_PLAYING</para>
            /// </summary>
            PLAYING = 5,
            /// <summary>Local message that has been accessed.
            /// <para>Alias: VOICEMAIL_PLAYED</para>
            /// </summary>
            PLAYED = 6,

            /// <summary>New message that has not started recording yet. Note that the status will not reflect this value because an Voicemail object is always created within STATUS_RECORDING.
            /// <para>Alias: VOICEMAIL_BLANK</para>
            /// </summary>
            BLANK = 7,

            /// <summary>None.
            /// <para>Alias: VOICEMAIL_RECORDING</para>
            /// </summary>
            RECORDING = 8,
            /// <summary>New message that has finished recording but not started uploading yet.
            /// <para>Alias: VOICEMAIL_RECORDED</para>
            /// </summary>
            RECORDED = 9,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_UPLOADING</para>
            /// </summary>
            UPLOADING = 10,
            /// <summary>New message that has finished uploading.
            /// <para>Alias: VOICEMAIL_UPLOADED</para>
            /// </summary>
            UPLOADED = 11,

            /// <summary>None.
            /// <para>Alias: VOICEMAIL_DELETING</para>
            /// </summary>
            DELETING = 12,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_FAILED</para>
            /// </summary>
            FAILED = 13,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_DELETING_FAILED</para>
            /// </summary>
            DELETING_FAILED = 14,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_CHECKING</para>
            /// </summary>
            CHECKING = 15,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_CANCELLED</para>
            /// </summary>
            CANCELLED = 16
        }


        /// <summary>
        /// Values for the ComSkyLib.Voicemail.Type property.
        /// </summary>
        public enum TYPE
        {
            /// <summary>
            /// None.
            /// <para>Alias: VOICEMAIL_TYPE_INCOMING</para>
            /// </summary>
            INCOMING = 1,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_TYPE_DEFAULT_GREETING</para>
            /// </summary>
            DEFAULT_GREETING = 4,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_TYPE_CUSTOM_GREETING</para>
            /// </summary>
            CUSTOM_GREETING = 2,
            /// <summary>None.
            /// <para>Alias: VOICEMAIL_TYPE_OUTGOING</para>
            /// </summary>
            OUTGOING = 3
        }

        #endregion
    }
}
