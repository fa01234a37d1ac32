/*
 * Wraps a native participant object. Construction fetches it from Utility.cyvotraFactory via the
 * base class, keeps it as IParticipant and attaches a listener proxy. Getters read values by
 * PROPKEY and cast integers to the nested enums or to bool. Control methods forward to the native
 * object, and overloads of Ring, RingNodeInfo and SetLiveIdentityToUse fill in default arguments.
 * Native callbacks for incoming DTMF tones and live-session video changes reach subscribers
 * through ParticipantListenerProxy as IncomingDTMFEvent and LiveSessionVideosChangedEvent, with
 * this instance as sender.
 */
using System;
using SkyLib = global::ComSkyLib;
using global::SkyLibInterop;

namespace ComSkyLib
{
    public partial class Participant : ObjectInterface
    {
        internal SkyLibInterop.IParticipant m_NativeParticipant;
        internal ParticipantListenerProxy m_ParticipantListener;

        internal SkyLibInterop.IParticipant NativeParticipant { get { return m_NativeParticipant; } }

        public Participant()
            : base(Utility.cyvotraFactory.Participant216())
        {
            // If NativeObject does not implement IParticipant, the cast gives null and SetListener
            // below throws NullReferenceException. Every control method reads this field.
            m_NativeParticipant = this.NativeObject as SkyLibInterop.IParticipant;
            m_ParticipantListener = new ParticipantListenerProxy(this);
            // Registered once here, so handlers added later to either event receive callbacks
            // without any extra setup call.
            NativeParticipant.SetListener(m_ParticipantListener);
        }

        #region IParticipantListener listener registration methods
        /// <summary>
        /// Keeps the Participant only through a WeakReference, so registering the proxy with the
        /// native object does not by itself keep the wrapper alive. Once the owner is collected,
        /// incoming callbacks are ignored.
        /// </summary>
        internal class ParticipantListenerProxy : SkyLibInterop.IParticipantListener
        {
            private WeakReference m_WeakRef;

            public ParticipantListenerProxy(Participant owner)
            {
                this.m_WeakRef = new WeakReference(owner);
            }

            void SkyLibInterop.IParticipantListener.OnIncomingDTMF(uint dtmf)
            {
                // IsAlive can be true while Target still returns null, if collection happens in
                // between; the as cast and the owner null check handle both.
                Participant owner = (m_WeakRef.IsAlive) ? (m_WeakRef.Target as Participant) : null;

                if (owner != null && owner.IncomingDTMFEvent != null)
                {
                    OnIncomingDTMFEventArgs args = new OnIncomingDTMFEventArgs();
                    // The native uint is cast without validation. Values 0 to 9 map to DTMF_0 to
                    // DTMF_9, 10 to DTMF_STAR and 11 to DTMF_POUND, while 12 or more give an
                    // unnamed DTMF value instead of an exception.
                    args.dtmf = (Participant.DTMF)dtmf;
                    owner.IncomingDTMFEvent(owner, args);
                }
            }

            void SkyLibInterop.IParticipantListener.OnLiveSessionVideosChanged()
            {
                Participant owner = (m_WeakRef.IsAlive) ? (m_WeakRef.Target as Participant) : null;

                if (owner != null && owner.LiveSessionVideosChangedEvent != null)
                {
                    // The args carry no data, so handlers that need the new list can call
                    // GetLiveSessionVideos.
                    OnLiveSessionVideosChangedEventArgs args = new OnLiveSessionVideosChangedEventArgs();
                    owner.LiveSessionVideosChangedEvent(owner, args);
                }
            }
        }
        #endregion

        #region IParticipantListener event declarations
        public delegate void OnIncomingDTMFEvent(Participant sender, OnIncomingDTMFEventArgs e);
        public class OnIncomingDTMFEventArgs : EventArgs
        {
            public Participant.DTMF dtmf { get; set; }
        }
        public event OnIncomingDTMFEvent IncomingDTMFEvent;

        public delegate void OnLiveSessionVideosChangedEvent(Participant sender, OnLiveSessionVideosChangedEventArgs e);
        public class OnLiveSessionVideosChangedEventArgs : EventArgs
        {
        }
        public event OnLiveSessionVideosChangedEvent LiveSessionVideosChangedEvent;

        #endregion


        #region CParticipantX accessors
        public uint ConvoId { get { return GetIntProperty(PROPKEY.PARTICIPANT_CONVO_ID); } }
        public string Identity { get { return GetStrProperty(PROPKEY.PARTICIPANT_IDENTITY); } }
        /// <summary>
        /// Rank and RequestedRank share the RANK enum. A raw 1 reads as CREATOR and 8 as OUTLAW,
        /// with no check for values outside 1 to 8.
        /// </summary>
        public RANK Rank { get { return (RANK)GetIntProperty(PROPKEY.PARTICIPANT_RANK); } }
        public RANK RequestedRank { get { return (RANK)GetIntProperty(PROPKEY.PARTICIPANT_REQUESTED_RANK); } }
        /// <summary>
        /// TextStatus, VoiceStatus and VideoStatus cast raw integers directly, so an unexpected
        /// native number appears as an unnamed enum value rather than failing.
        /// </summary>
        public TEXT_STATUS TextStatus { get { return (TEXT_STATUS)GetIntProperty(PROPKEY.PARTICIPANT_TEXT_STATUS); } }
        public VOICE_STATUS VoiceStatus { get { return (VOICE_STATUS)GetIntProperty(PROPKEY.PARTICIPANT_VOICE_STATUS); } }
        public VIDEO_STATUS VideoStatus { get { return (VIDEO_STATUS)GetIntProperty(PROPKEY.PARTICIPANT_VIDEO_STATUS); } }
        public string LiveIdentity { get { return GetStrProperty(PROPKEY.PARTICIPANT_LIVE_IDENTITY); } }
        public string LivePriceForMe { get { return GetStrProperty(PROPKEY.PARTICIPANT_LIVE_PRICE_FOR_ME); } }
        public string LiveFwdIdentities { get { return GetStrProperty(PROPKEY.PARTICIPANT_LIVE_FWD_IDENTITIES); } }
        public uint LiveStartTimestamp { get { return GetIntProperty(PROPKEY.PARTICIPANT_LIVE_START_TIMESTAMP); } }
        public uint SoundLevel { get { return GetIntProperty(PROPKEY.PARTICIPANT_SOUND_LEVEL); } }
        public string Debuginfo { get { return GetStrProperty(PROPKEY.PARTICIPANT_DEBUGINFO); } }
        public string LastVoiceError { get { return GetStrProperty(PROPKEY.PARTICIPANT_LAST_VOICE_ERROR); } }
        public string QualityProblems { get { return GetStrProperty(PROPKEY.PARTICIPANT_QUALITY_PROBLEMS); } }
        public SkyLib.IDENTITYTYPE LiveType { get { return (SkyLib.IDENTITYTYPE)GetIntProperty(PROPKEY.PARTICIPANT_LIVE_TYPE); } }
        public string LiveCountry { get { return GetStrProperty(PROPKEY.PARTICIPANT_LIVE_COUNTRY); } }
        public string TransferredBy { get { return GetStrProperty(PROPKEY.PARTICIPANT_TRANSFERRED_BY); } }
        public string TransferredTo { get { return GetStrProperty(PROPKEY.PARTICIPANT_TRANSFERRED_TO); } }
        public string Adder { get { return GetStrProperty(PROPKEY.PARTICIPANT_ADDER); } }
        public SkyLib.LEAVE_REASON LastLeavereason { get { return (SkyLib.LEAVE_REASON)GetIntProperty(PROPKEY.PARTICIPANT_LAST_LEAVEREASON); } }
        /// <summary>
        /// Boolean properties are stored as integers. Any nonzero value, such as 1 or 2, reads as
        /// true, and only 0 reads as false.
        /// </summary>
        public bool IsPremiumVideoSponsor { get { return (GetIntProperty(PROPKEY.PARTICIPANT_IS_PREMIUM_VIDEO_SPONSOR) != 0); } }
        public bool IsMultipartyVideoCapable { get { return (GetIntProperty(PROPKEY.PARTICIPANT_IS_MULTIPARTY_VIDEO_CAPABLE) != 0); } }
        public string LiveIdentityToUse { get { return GetStrProperty(PROPKEY.PARTICIPANT_LIVE_IDENTITY_TO_USE); } }
        public bool LivesessionRecoveryInProgress { get { return (GetIntProperty(PROPKEY.PARTICIPANT_LIVESESSION_RECOVERY_IN_PROGRESS) != 0); } }
        #endregion

        #region CCtrlX control methods
        public bool CanSetRankTo(RANK rank)
        {
            // The enum is passed to native code as its underlying number; SPEAKER becomes 3.
            bool retVal = this.m_NativeParticipant.CanSetRankTo207((uint)rank);
            return retVal;
        }
        public bool GetLiveSessionVideos(out uint[] videoObjectIDList)
        {
            // The out array and the returned flag both come straight from the native call.
            bool retVal = this.m_NativeParticipant.GetLiveSessionVideos211(out videoObjectIDList);
            return retVal;
        }
        public bool GetVideo(ref Video video)
        {
            // Only the m_NativeVideo field of the given Video is passed by reference, so whatever
            // the native call writes lands in that wrapper's field. A null video throws
            // NullReferenceException before the native call is made, and the ref on video itself
            // is never used to replace the wrapper.
            bool retVal = this.m_NativeParticipant.GetVideo208(ref video.m_NativeVideo);
            return retVal;
        }
        public bool Hangup()
        {
            bool retVal = this.m_NativeParticipant.Hangup206();
            return retVal;
        }
        public bool Retire()
        {
            bool retVal = this.m_NativeParticipant.Retire215();
            return retVal;
        }
        public bool RingIt()
        {
            bool retVal = this.m_NativeParticipant.RingIt210();
            return retVal;
        }
        /// <summary>
        /// Full form of RingNodeInfo. Each shorter overload calls this one directly, using "" for
        /// missing strings, false for videoCall and null for nodeInfo; RingNodeInfo("x") sends
        /// ("x", false, null, "").
        /// </summary>
        public bool RingNodeInfo(string identityToUse, bool videoCall, byte[]nodeInfo, string nonseWord)
        {
            bool retVal = this.m_NativeParticipant.RingNodeInfo212(identityToUse, videoCall, nodeInfo, nonseWord);
            return retVal;
        }
        public bool RingNodeInfo()
        {
            return RingNodeInfo("", false , null, "");
        }
        public bool RingNodeInfo(string identityToUse)
        {
            return RingNodeInfo(identityToUse, false , null, "");
        }
        public bool RingNodeInfo(string identityToUse, bool videoCall)
        {
            return RingNodeInfo(identityToUse, videoCall, null, "");
        }
        public bool RingNodeInfo(string identityToUse, bool videoCall, byte[]nodeInfo)
        {
            return RingNodeInfo(identityToUse, videoCall, nodeInfo, "");
        }
        /// <summary>
        /// Full form of Ring. Every shorter overload forwards straight here, using "" for
        /// identityToUse and origin, false for videoCall and autoStartVM, and 0 for nrofRedials and
        /// redialPeriod. For example, Ring("x", true, 3) becomes Ring("x", true, 3, 0, false, "").
        /// </summary>
        public bool Ring(string identityToUse, bool videoCall, uint nrofRedials, uint redialPeriod, bool autoStartVM, string origin)
        {
            bool retVal = this.m_NativeParticipant.Ring214(identityToUse, videoCall, nrofRedials, redialPeriod, autoStartVM, origin);
            return retVal;
        }
        public bool Ring()
        {
            return Ring("", false , 0, 0, false , "");
        }
        public bool Ring(string identityToUse)
        {
            return Ring(identityToUse, false , 0, 0, false , "");
        }
        public bool Ring(string identityToUse, bool videoCall)
        {
            return Ring(identityToUse, videoCall, 0, 0, false , "");
        }
        public bool Ring(string identityToUse, bool videoCall, uint nrofRedials)
        {
            return Ring(identityToUse, videoCall, nrofRedials, 0, false , "");
        }
        public bool Ring(string identityToUse, bool videoCall, uint nrofRedials, uint redialPeriod)
        {
            return Ring(identityToUse, videoCall, nrofRedials, redialPeriod, false , "");
        }
        public bool Ring(string identityToUse, bool videoCall, uint nrofRedials, uint redialPeriod, bool autoStartVM)
        {
            return Ring(identityToUse, videoCall, nrofRedials, redialPeriod, autoStartVM, "");
        }
        public bool SetLiveIdentityToUse(string identityToUse)
        {
            bool retVal = this.m_NativeParticipant.SetLiveIdentityToUse209(identityToUse);
            return retVal;
        }
        public bool SetLiveIdentityToUse()
        {
            // The no-argument form passes an empty string as the identity.
            return SetLiveIdentityToUse("");
        }
        public bool SetPosition(int position)
        {
            // The position is a signed int, unlike the uint IDs elsewhere in this class, so
            // negative values reach the native call unchanged.
            bool retVal = this.m_NativeParticipant.SetPosition213(position);
            return retVal;
        }
        public bool SetRankTo(RANK rank)
        {
            bool retVal = this.m_NativeParticipant.SetRankTo205((uint)rank);
            return retVal;
        }
        #endregion

        #region CParticipantX enum declarations
        public enum DTMF
        {
            /// <summary>
            /// Numbering starts at 0, so each digit member's value equals its digit, with DTMF_STAR
            /// = 10 and DTMF_POUND = 11. The cast in OnIncomingDTMF relies on this order.
            /// </summary>
            DTMF_0,
            DTMF_1,
            DTMF_2,
            DTMF_3,
            DTMF_4,
            DTMF_5,
            DTMF_6,
            DTMF_7,
            DTMF_8,
            DTMF_9,
            DTMF_STAR,
            DTMF_POUND,
        };
        public enum RANK
        {
            /// <summary>
            /// RANK starts at 1 with CREATOR and ends at 8 with OUTLAW, so 0 has no name.
            /// CanSetRankTo and SetRankTo send these numbers to native code.
            /// </summary>
            CREATOR = 1,
            ADMIN,
            SPEAKER,
            WRITER,
            SPECTATOR,
            APPLICANT,
            RETIRED,
            OUTLAW,
        };
        public enum TEXT_STATUS
        {
            /// <summary>
            /// TEXT_STATUS and VIDEO_STATUS each run from 0 to 5, starting at their UNKNOWN member,
            /// so 0 is a named value here, unlike RANK.
            /// </summary>
            TEXT_UNKNOWN,
            TEXT_NA,
            READING,
            WRITING,
            WRITING_AS_ANGRY,
            WRITING_AS_CAT,
        };
        public enum VIDEO_STATUS
        {
            VIDEO_UNKNOWN,
            VIDEO_NA,
            VIDEO_AVAILABLE,
            VIDEO_CONNECTING,
            STREAMING,
            VIDEO_ON_HOLD,
        };
        public enum VOICE_STATUS
        {
            /// <summary>
            /// Ten values run from VOICE_UNKNOWN = 0 to VOICE_STOPPED = 9, and the VoiceStatus
            /// getter maps raw numbers onto them in this order.
            /// </summary>
            VOICE_UNKNOWN,
            VOICE_NA,
            VOICE_AVAILABLE,
            VOICE_CONNECTING,
            RINGING,
            EARLY_MEDIA,
            LISTENING,
            SPEAKING,
            VOICE_ON_HOLD,
            VOICE_STOPPED,
        };
        #endregion
    };
}
