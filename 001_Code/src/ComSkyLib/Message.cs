using System;
using SkyLibInterop;


namespace ComSkyLib
{
    /// <summary>
    /// The Message object contains messages (chat and SMS),
    /// see <see cref="Cyvotra.get_Message">Cyvotra.get_Message</see>.
    /// </summary>
    /// <remarks>
    /// <para>This COM component is called CHATMESSAGE.</para>
    /// <para>This COM component is exposed in the API as ISKYPE::<see cref="Cyvotra.get_Message">Message</see>.</para>
    /// </remarks>
    public class Message : ObjectInterface
    {
        /// <summary>
        /// Same native object as NativeObject, viewed as IMessage.
        /// </summary>
        internal SkyLibInterop.IMessage m_NativeMessage;



        #region Standard API functions
        internal SkyLibInterop.IMessage NativeMessage
        {
            get
            {
                return m_NativeMessage;
            }
        }
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Message()
            : base(Utility.cyvotraFactory.Message176())
        {
            // The as cast gives null instead of throwing, so a wrong native type only surfaces at
            // the first method call.
            m_NativeMessage = NativeObject as SkyLibInterop.IMessage;
        }
        #endregion

        #region Getters

        /// <summary>Conversation ID</summary>
        public uint ConvoId
        {
            get
            {
                // A numeric conversation ID, not a wrapper object; resolve it separately if
                // needed.
                return GetIntProperty(PROPKEY.MESSAGE_CONVO_ID);
            }
        }


		/// <summary>The GUID for this conversation.</summary>
        public string ConvoGuid
		{
			get
			{
				// Reads PROPKEY.CHATMSG_CHATNAME as text. Unlike Guid below, this is a string and
				// cannot carry zero bytes.
				return GetStrProperty(PROPKEY.CHATMSG_CHATNAME);
			}
		}


        /// <summary>
        /// Author of the message
		/// </summary>
        public string Author
        {
            get
            {
                // The raw handle string; AuthorDisplayname reads a separate property and may
                // differ from it.
                return GetStrProperty(PROPKEY.CHATMSG_FROM_HANDLE);
            }
        }

        /// <summary>
        /// Author's displayname
		/// </summary>
		public string AuthorDisplayname
        {
            get
            {
                return GetStrProperty(PROPKEY.CHATMSG_FROM_DISPNAME);
            }
        }

        /// <summary>True if author was live when sending the message</summary>
        public bool AuthorWasLive
        {
            get
            {
                // Any nonzero native value means true.
                return (GetIntProperty(PROPKEY.MESSAGE_AUTHOR_WAS_LIVE) != 0) ? true : false;
            }
        }


        /// <summary>A byte array containing the GUID for this chat message.</summary>
        /// <remarks>
        /// This property has <see cref="PROPTYPE.BINARY"/> data type, which means it may contain binary data and may contain zero bytes.
        /// Please consult <see cref="GetBinProperty(PROPKEY)">GetBinProperty</see>, <see cref="GetBinProperty(PROPKEY, uint)">GetBinProperty</see>, 
        /// <see cref="GetStrProperty">GetStrProperty</see> and <see cref="GetStrProperty">GetBinProperty</see> functions for more information.
        /// </remarks>
        public byte[] Guid
        {
            get
            {
                return GetBinProperty(PROPKEY.CHATMSG_GUID);
            }
        }


		/// <summary>
        /// The contact to whom this message was sent.
		/// </summary>
        public string OriginallyMeantFor
        {
            get
            {
                // Read from the dialog-partner property as a plain handle string.
                return GetStrProperty(PROPKEY.CHATMSG_DIALOG_PARTNER);
            }
        }



        /// <summary>
        /// Timestamp
		/// </summary>
		public uint Timestamp
        {
            get
            {
                // Raw native timestamp, returned without conversion to DateTime.
                return GetIntProperty(PROPKEY.CHATMSG_TIMESTAMP);
            }
        }


		/// <summary>Message type</summary>
        public TYPE Type
        {
            get
            {
                // The cast does not validate, so a code missing from TYPE comes back as an unnamed
                // value. TYPE members are declared out of numeric order; only their numbers
                // matter.
                return (TYPE)GetIntProperty(PROPKEY.MESSAGE_TYPE);
            }
        }



        /// <summary>Sending status of the message</summary>
        public SENDING_STATUS SendingStatus
        {
            get
            {
                // SENDING_STATUS starts at 1, so a native 0 has no name here.
                return (SENDING_STATUS)GetIntProperty(PROPKEY.MESSAGE_SENDING_STATUS);
            }
        }



        /// <summary>Unread status of the message</summary>
		public CONSUMPTION_STATUS ConsumptionStatus
        {
            get
            {
                // Values 0..3; anything else passes through the cast unnamed.
                return (CONSUMPTION_STATUS)GetIntProperty(PROPKEY.MESSAGE_CONSUMPTION_STATUS);
            }
        }

        /// <summary>
        /// Identity of contact that last edited the message.
		/// </summary>
        public string EditedBy
        {
            get
            {
                // Empty or unset when the message was never edited is up to the native side; this
                // getter adds no default.
                return GetStrProperty(PROPKEY.CHATMSG_EDITED_BY);
            }
        }

        /// <summary>
        /// Timestamp of last edit.
        /// </summary>
        public uint EditTimestamp
        {
            get
            {
                return GetIntProperty(PROPKEY.CHATMSG_EDITED_TIMESTAMP);
            }
        }

        #region SET_OPTION,SET_META,SET_RANK,*_LIFE,REQ*
        /// <summary>Parameter key for events like SET_META etc.</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public uint ParamKey
        {
            get
            {
                // A plain number whose meaning depends on Type. For SET_OPTION or SET_METADATA
                // messages it can be cast to SET_OPTION_KEY or SET_METADATA_KEY.
                return GetIntProperty(PROPKEY.MESSAGE_PARAM_KEY);
            }
        }

        /// <summary>Key value for events like SET_META etc.</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public uint ParamValue
        {
            get
            {
                // Interpreted according to ParamKey; no conversion is done here.
                return GetIntProperty(PROPKEY.MESSAGE_PARAM_VALUE);
            }
        }
        #endregion
    #region *_XML
        #region POSTED_{TEXT,AUTHORIZED...}
        /// <summary>Raw body of the chat message. The body format will differ depending on the chat message type.</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public string BodyXml
        {
            get
            {
                // The raw body, whose format depends on Type, so check Type before parsing it as
                // XML.
                return GetStrProperty(PROPKEY.CHATMSG_RAW_BODY);
            }
        }
        #endregion

        #region REQ*,SET_RANK
        /// <summary>Identites. UTF8 string (comma separated) identifying the contact(s) in the events. Format of the external socket syntax is always the same regardless of the message type.</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public string Identities
        {
            get
            {
                // One comma-separated string. The caller splits it, so "a,b" yields two
                // identities.
                return GetStrProperty(PROPKEY.CHATMSG_USERS);
            }
        }

        /// <summary>Used by ADDED, RETIRED and UNSUBSCRIBED events. Gives more information about the operation. Format is always the same regardless of the event type.</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public string Reason
        {
            get
            {
                return GetStrProperty(PROPKEY.MESSAGE_REASON);
            }
        }

        /// <summary>Used by ADDED, RETIRED and UNSUBSCRIBED events. Gives more information about the operation. Format is always the same regardless of the event type.</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public SkyLib.LEAVE_REASON LeaveReason
        {
            get
            {
                // Cast to SkyLib.LEAVE_REASON, a different type from the LEAVEREASON enum declared
                // below. Compare results against SkyLib.LEAVE_REASON.
                return (SkyLib.LEAVE_REASON)GetIntProperty(PROPKEY.CHATMSG_LEAVEREASON);
            }
        }

        /// <summary>Used by  IM_RECEIVED#ADDED_CONSUMERS events</summary>
        /// <remarks>
        /// See documentation for Message::Type for more details.
        /// </remarks>
        public uint ParticipantCount
        {
            get
            {
                // Returned as a raw count with no validation.
                return GetIntProperty(PROPKEY.MESSAGE_PARTICIPANT_COUNT);
            }
        }
        #endregion
        #endregion
        #endregion

        #region Functions


        /// <summary>
        /// Checks if the message can be edited.
		/// </summary>
        /// <returns><b>true</b> if can edit message, otherwise <b>false</b></returns>
        /// <remarks>
        /// Messages sent by the local user that are not the author's most recent message, cannot be edited.
		/// </remarks>
        public bool CanEdit()
        {
            // Reflects the state at the moment of the call. Per the remarks it becomes false once
            // the author sends a later message, so call it just before Edit.
            bool ret = NativeMessage.CanEdit173();
            return ret;
        }


        /// <summary>Deletes chat message locally.</summary>
        /// <returns><b>true</b> if success, otherwise <b>false</b> if failed.</returns>
        public bool DeleteLocally()
        {
            // Only the local copy is affected; the native boolean reports success.
            bool ret = NativeMessage.DeleteLocally172();
            return ret;
        }



        /// <summary>Edits the message.</summary>
        /// <param name="newText">The new message text.</param>
		/// <param name="isXML">Whether the text is xml</param>
		/// <param name="undo">Whether is undo</param>
		/// <param name="legacyPrefix">For messages with types LEGACY_MESSAGE, author can be modified by setting this. Ignored in type is not LEGACY_MESSAGE</param>
		/// <returns><b>true</b> if the message can be edited, otherwise <b>false</b></returns>
        /// <remarks>
        /// Sets the message text to the new value. The value is passed as raw chat message XML while undo indicates, that the edit operation must be undone, 
        /// thus reverting to original text.
        /// Messages sent by the local user that are not the author's most recent message, cannot be edited.
		/// </remarks>
        public bool Edit(string newText, bool isXML, bool undo, string legacyPrefix)
        {
            // Every Edit overload ends here, and the native boolean is returned unchanged.
            bool ret = NativeMessage.Edit169(newText, isXML, undo, legacyPrefix);
            return ret;
        }

        /// <summary>Edits the message.</summary>
        /// <param name="newText">The new message text.</param>
        /// <returns><b>true</b> if the message can be edited, otherwise <b>false</b></returns>
        /// <remarks>
        /// Sets the message text to the new value. The value is passed as raw chat message XML while undo indicates, that the edit operation must be undone, 
        /// thus reverting to original text.
        /// Messages sent by the local user that are not the author's most recent message, cannot be edited.
        /// </remarks>
        public bool Edit(string newText)
        {
            // Defaults to plain text, no undo and an empty legacyPrefix.
            return Edit(newText, false, false, "");
        }

        /// <summary>Edits the message.</summary>
        /// <param name="newText">The new message text.</param>
        /// <param name="isXML">Whether the text is xml</param>
        /// <returns><b>true</b> if the message can be edited, otherwise <b>false</b></returns>
        /// <remarks>
        /// Sets the message text to the new value. The value is passed as raw chat message XML while undo indicates, that the edit operation must be undone, 
        /// thus reverting to original text.
        /// Messages sent by the local user that are not the author's most recent message, cannot be edited.
        /// </remarks>
        public bool Edit(string newText, bool isXML)
        {
            // Keeps the caller's isXML; undo is false and legacyPrefix is empty.
            return Edit(newText, isXML, false, "");
        }

        /// <summary>Edits the message.</summary>
        /// <param name="newText">The new message text.</param>
        /// <param name="isXML">Whether the text is xml</param>
        /// <param name="undo">Whether is undo</param>
        /// <returns><b>true</b> if the message can be edited, otherwise <b>false</b></returns>
        /// <remarks>
        /// Sets the message text to the new value. The value is passed as raw chat message XML while undo indicates, that the edit operation must be undone, 
        /// thus reverting to original text.
        /// Messages sent by the local user that are not the author's most recent message, cannot be edited.
        /// </remarks>
        public bool Edit(string newText, bool isXML, bool undo)
        {
            // Only legacyPrefix is defaulted, to an empty string.
            return Edit(newText, isXML, undo, "");
        }




        /// <summary>
        /// Returns list of contacts if the message contains the contacts.
        /// </summary>
        /// <param name="contactObjectIDList">Output array of Cyvotra contact IDs.</param>
		/// <returns><b>true</b> on success, <b>false</b> on failure.</returns>
        public bool GetContacts(out uint[] contactObjectIDList)
        {
            // The native call assigns the output array. Check the returned boolean before using
            // contactObjectIDList.
            bool ret = NativeMessage.GetContacts167(out contactObjectIDList);
            return ret;
        }


        /// <summary>
        /// Retrieves the ID of the most recent message for the same conversation as this message, where the author was live.
        /// This allows the UI to display who was around when a message was written.
        /// </summary>
        public uint GetOtherLiveMessage()
        {
            // Returns a message ID, not a Message object.
            uint ret = NativeMessage.GetOtherLiveMessage170();
            return ret;
        }


        /// <summary>
        /// Returns permissions set for this message.
		/// </summary>
		public PERMISSIONS GetPermissions()
        {
            // PERMISSIONS has no Flags attribute. A native 3 (EDITABLE 1 plus DELETABLE 2) still
            // casts, but it is an unnamed value, so test bits with & rather than ==.
            PERMISSIONS ret = (PERMISSIONS)NativeMessage.GetPermissions171();
            return ret;
        }


        /// <summary>
        /// Retrieves the SMS message associated with this chat message, if present.
        /// </summary>
        /// <param name="sms">ISms object</param>
		public bool GetSMS(ref Sms sms)
        {
            // sms must be a constructed Sms, since its m_NativeSms field is dereferenced here.
            // That field is passed by ref and may be replaced by the native call, while the Sms
            // wrapper itself is never reassigned.
            bool ret = NativeMessage.GetSMS174(ref sms.m_NativeSms);
            return ret;
        }


        /// <summary>
        /// Returns list of contacts if the message contains the contacts.
        /// </summary>
        /// <param name="transferObjectIDList">Output array of Cyvotra transfer IDs.</param>
		/// <returns><b>true</b> on success, <b>false</b> on failure.</returns>
        public bool GetTransfers(out uint[] transferObjectIDList)
        {
            // Same contract as GetContacts: check the returned boolean before reading
            // transferObjectIDList.
            bool ret = NativeMessage.GetTransfers166(out transferObjectIDList);
            return ret;
        }


        /// <summary>
        /// If message contains video message or has video in the associated convo, this function will return it.
        /// </summary>
        /// <param name="videoMessage">VideoMessage object</param>
		public bool GetVideoMessage(ref VideoMessage videoMessage)
        {
            // videoMessage must be non-null. Its m_NativeVideoMessage field is passed by ref and
            // may be replaced by the native call.
            bool ret = NativeMessage.GetVideoMessage168(ref videoMessage.m_NativeVideoMessage);
            return ret;
        }


        /// <summary>
        /// If message contains a voicemail, it will return it.
        /// </summary>
        /// <param name="voicemail">Voicemail object</param>
		public bool GetVoiceMessage(ref Voicemail voicemail)
        {
            // voicemail must be non-null. Its m_NativeVoicemail field is passed by ref and may be
            // replaced by the native call.
            bool ret = NativeMessage.GetVoiceMessage175(ref voicemail.m_NativeVoicemail);
            return ret;
        }

        #endregion

        #region Enums


        /// <summary>Consumption statuses of a chat message</summary>
        public enum CONSUMPTION_STATUS
		{
            /// <summary>
            /// This status is used to identify messages, which have been processed by local user.
            /// <para>Alias: CONSUMPTION_STATUS_CONSUMED</para>
            /// </summary>
            CONSUMED = 0,
			/// <summary>
			/// <para>Alias: CONSUMPTION_STATUS_UNCONSUMED_SUPPRESSED</para>
            /// </summary>
			UNCONSUMED_SUPPRESSED = 1,
			/// <summary>
            /// This status means that the message hasn't been processed that the conversation is shown in the application in a "new message waiting" way.
			/// <para>Alias: CONSUMPTION_STATUS_UNCONSUMED_NORMAL</para>
            /// </summary>
            UNCONSUMED_NORMAL = 2,
            /// <summary>
            /// <para>Alias: CONSUMPTION_STATUS_UNCONSUMED_ELEVATED</para>
            /// </summary>
			UNCONSUMED_ELEVATED = 3
		}

        
		/// <summary>
		/// Values for the ComSkyLib.Message.LEAVEREASON property.
		/// </summary>
		/// <remarks>
		/// These values are used in [Add]Consumers, [Add]Applicants, Retire[d] and LeftLiveSession events.
		/// </remarks>
		public enum LEAVEREASON
		{
            /// <summary>
            /// <para>Alias: USER_INCAPABLE</para>
            /// </summary>
            USER_INCAPABLE = 2,
			/// <summary>
			/// <para>Alias: ADDER_MUST_BE_FRIEND</para>
			/// </summary>
			ADDER_MUST_BE_FRIEND = 3,
			/// <summary>
			/// <para>Alias: ADDER_MUST_BE_AUTHORIZED</para>
			/// </summary>
			ADDER_MUST_BE_AUTHORIZED = 4,
			/// <summary>
			/// <para>Alias: DECLINE_ADD</para>
			/// </summary>
			DECLINE_ADD = 5,
			/// <summary>
			/// <para>Alias: UNSUBSCRIBE</para>
			/// </summary>
			UNSUBSCRIBE = 6
		}


        /// <summary>Permissions flags for a chat message</summary>
        public enum PERMISSIONS
		{
            /// <summary>
            /// This chat message has no permissions set.
            /// <para>Alias: PERM_CHATMSG_NONE</para>
            /// </summary>
            PERM_NONE = 0,
			/// <summary>
            /// This chat message has an editable flag.
			/// <para>Alias: PERM_CHATMSG_EDITABLE</para>
			/// </summary>
			PERM_EDITABLE = 1,
			/// <summary>
            /// This chat message has a deletable flag.
			/// <para>Alias: PERM_CHATMSG_DELETABLE</para>
			/// </summary>
			PERM_DELETABLE = 2
		}


        /// <summary>Sending statuses of a chat message</summary>
        public enum SENDING_STATUS
		{
            /// <summary>
            /// <para>Alias: SENDING_STATUS_SENDING</para>
            /// </summary>
            SENDING = 1,
			/// <summary>
			/// <para>Alias: SENDING_STATUS_SENT</para>
			/// </summary>
			SENT = 2,
			/// <summary>
            /// This message failed to be delivered.
			/// <para>Alias: SENDING_STATUS_FAILED_TO_SEND</para>
			/// </summary>
			FAILED_TO_SEND = 3
		}


		/// <summary>
		/// Values for the ComSkyLib.Message.SetMetadataKey property.
		/// </summary>
		public enum SET_METADATA_KEY
		{
			/// <summary>
			/// <para>Alias: SET_META_NAME</para>
			/// </summary>
			SET_META_NAME = 3640,
			/// <summary>
			/// <para>Alias: SET_META_TOPIC</para>
			/// </summary>
			SET_META_TOPIC = 3644,
			/// <summary>
			/// <para>Alias: SET_META_GUIDELINES</para>
			/// </summary>
			SET_META_GUIDELINES = 3652,
			/// <summary>
			/// <para>Alias: SET_META_PICTURE</para>
			/// </summary>
			SET_META_PICTURE = 3658,
		}

		/// <summary>
		/// Values for the ComSkyLib.Message.SetOptionKey property.
		/// </summary>
		public enum SET_OPTION_KEY
		{
            /// <summary>
            /// Chat messages of this type are suppressed (labeled as consumed on receipt). This is used when someone leaves a live session.
            /// <para>Alias: SET_OPTION_JOINING_ENABLED</para>
            /// </summary>
            SET_OPTION_JOINING_ENABLED = 3689,
			/// <summary>
            /// This is just a flag that passes the value of the entry level rank to all other participants in the conversation. Used when creating group chats.
			/// <para>Alias: SET_OPTION_ENTRY_LEVEL_RANK</para>
			/// </summary>
			SET_OPTION_ENTRY_LEVEL_RANK = 3625,
			/// <summary>
            /// New participants can see past messages up till the time instructed by DLEngine.
			/// <para>Alias: SET_OPTION_DISCLOSE_HISTORY</para>
			/// </summary>
			SET_OPTION_DISCLOSE_HISTORY = 3629,
			/// <summary>
            /// Same as above except in days rather than minutes.
			/// <para>Alias: SET_OPTION_HISTORY_LIMIT_IN_DAYS</para>
			/// </summary>
			SET_OPTION_HISTORY_LIMIT_IN_DAYS = 3633,
			/// <summary>
            /// Only administrators of a conversation can start live sessions in it.
			/// <para>Alias: SET_OPTION_ADMIN_ONLY_ACTIVITIES</para>
			/// </summary>
			SET_OPTION_ADMIN_ONLY_ACTIVITIES = 3637
		}


		/// <summary>
		/// Values for the ComSkyLib.Message.Type property.
		/// </summary>
		public enum TYPE
		{
            /// <summary>
            /// This message represents the meta event set_metadata.
            /// <para>Alias: CHATMSG_TYPE_SET_METADATA</para>
            /// </summary>
            SET_METADATA = 2,
			/// <summary>
            /// This message represents the meta event spawned_conference. This event is posted when the CHATMSG::CONVO_ID::SPAWN command is received and the comment flag is not set.	
			/// The value is xml <i>&lt;spawned_conference conversation="[conversation_id]"/&gt;</i>.
			/// <para>Alias: CHATMSG_TYPE_SPAWNED_CONFERENCE</para>
			/// </summary>
			SPAWNED_CONFERENCE = 4,
			/// <summary>
            /// <para>Alias: CHATMSG_TYPE_ADDED_CONSUMERS</para>
			/// </summary>
			ADDED_CONSUMERS = 10,
            
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_ADDED_APPLICANTS</para>
            /// </summary>
            ADDED_APPLICANTS = 11,
            
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_RETIRED_OTHERS</para>
            /// </summary>
            RETIRED_OTHERS = 12,
            /// <summary>
            /// This event told the user that the current user has just left the live session. ( as opposed to when someone else has left it.) 
            /// Such a message may look like "[name] has left this live session.", 
            /// It is this item which should be identified as a means of telling that status of the user should be changed. 
            /// This is because the user role list for that chat will be updated/corrected.
            /// <para>Alias: CHATMSG_TYPE_RETIRED</para>
            /// </summary>
            RETIRED = 13,
            /// <summary>
            /// May be used on any participant in a live session or convarsation.
            /// <para>Alias: CHATMSG_TYPE_SET_RANK</para>
            /// </summary>
            SET_RANK = 21,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_STARTED_LIVESESSION</para>
            /// </summary>
            STARTED_LIVESESSION = 30,
            /// <summary>
            /// The user received the instruction END SPAWNED about a live session.
            /// <para>Alias: CHATMSG_TYPE_ENDED_LIVESESSION</para>
            /// </summary>
            ENDED_LIVESESSION = 39,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_REQUESTED_AUTH</para>
            /// </summary>
            REQUESTED_AUTH = 50,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_GRANTED_AUTH</para>
            /// </summary>
            GRANTED_AUTH = 51,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_BLOCKED</para>
            /// </summary>
            BLOCKED = 53,
            /// <summary>
            /// These constants represent normal chat, ex a message posted via MESSAGE command. 
            /// <para>Alias: CHATMSG_TYPE_POSTED_TEXT</para>
            /// </summary>
            POSTED_TEXT = 61,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_POSTED_EMOTE</para>
            /// </summary>
            POSTED_EMOTE = 60,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_POSTED_CONTACTS</para>
            /// </summary>
            POSTED_CONTACTS = 63,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_POSTED_SMS</para>
            /// </summary>
            POSTED_SMS = 64,
            /// <summary>
            /// <para>Alias: CHATMSG_TYPE_POSTED_ALERT</para>
            /// </summary>
            POSTED_ALERT = 65,
            /// <summary>
            /// The sender has sent a voice_message.
            /// <para>Alias: CHATMSG_TYPE_POSTED_VOICE_MESSAGE</para>
            /// </summary>
            POSTED_VOICE_MESSAGE = 67,
            /// <summary>
            /// A file has been sent (or an image).
            /// <para>Alias: CHATMSG_TYPE_POSTED_FILES</para>
            /// </summary>
            POSTED_FILES = 68,
            /// <summary>Alias: CHATMSG_TYPE_POSTED_INVOICE</summary>
            POSTED_INVOICE = 69,
            /// <summary>
            /// A videomessage has been sent.
            /// <para>Alias: CHATMSG_TYPE_POSTED_VIDEO_MESSAGE</para>
            /// </summary>
            POSTED_VIDEO_MESSAGE = 70,
            /// <summary>
            /// A problem has occured in the message.
            /// <para>Alias: CHATMSG_TYPE_MISSING_MESSAGES</para>
            /// </summary>
            MISSING_MESSAGES = 90,
            /// <summary>
            /// This event is posted when a message history was left by a contact that is no longer part of the conversation. The nickname will state the author that is no longer in the conversation.
            /// </summary>
            /// <example>
            /// A message like the following should be shown:
            /// [name] will not see this message, is displayed, as the user has left the chat 
            /// and [name] will not be in the conversation when the true 
            /// inviting-events are identified.
            /// Though in the specific case where a delete occurs in a conversation 
            /// which has no other users (that were in the chat at the time), then the event will not be able to be posted. 
            /// This is the case where a conversation was loaded from the Deleted Objects 
            ///			</example>
            /// <para>Alias: CHATMSG_TYPE_LEGACY_MESSAGE</para>
            LEGACY_MESSAGE = 100,
            /// <summary>
            /// A user has a birthday.
            /// <para>Alias: CHATMSG_TYPE_HAS_BIRTHDAY</para>
            /// </summary>
			HAS_BIRTHDAY = 110,
            /// <summary>
            /// Used by SET_METADATA array when an option is being set (instruct=true)
            /// <para>Alias: CHATMSG_TYPE_SET_OPTION</para>
            /// </summary>
            SET_OPTION = 1,
            /// <summary>
            /// This event is posted through LEAVE by the user when he requests for a change of Rank level in a live session.
            /// <para>Alias: CHATMSG_TYPE_REQUESTED_RANK</para>
            /// </summary>
            REQUESTED_RANK = 20,
            /// <summary>
            /// The body of this message contains XML based description of the the participant set and identifies for each ChatMessage.
            /// </summary>
            /// <example>
            /// <param>&lt;part identity="[ident1]"/&gt;
            /// &lt;part identity="[ident2]">	
            /// 	&lt;h&gt;myhash&lt;/h&gt;
            /// 		&lt;a&gt;mail.address&lt;/a&gt;
            /// &lt;/part&gt;
            /// &lt;part was_displayed_since="300" identity="[ident3]"&gt;	
            /// 	&lt;was_seen_since&gt;10&lt;/was_seen_since&gt;
            /// &lt;/part&gt;
            ///  <b>For V1:</b> 
            ///         &lt;part identity="[ident]">
            /// 		&lt;displayname&gt;[dispname]&lt;/displayname&gt;
            ///     	   &lt;lang&gt;[lang]&lt;/lang&gt;
            /// 	&lt;/part&gt;
            /// &lt;part identity="[ident]"&gt;	
            /// 	&lt;h&gt;[hash]&lt;/h&gt;
            /// 	&lt;a&gt;[email]&lt;/a&gt;	
            /// 	&lt;was_seen_since&gt;[elapsed_seconds]&lt;/was_seen_since&gt;
            /// &lt;/part&gt;
            ///  /param>
            /// </example>
            /// <para>Alias: CHATMSG_TYPE_POSTED_VOICE_AUTORESPONSE</para>
            POSTED_VOICE_AUTORESPONSE = 66
		}
        #endregion
    }
}
