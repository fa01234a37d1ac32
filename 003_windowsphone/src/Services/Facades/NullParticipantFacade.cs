/*
 * Implements IParticipantFacade with fixed values: Oid is always 101, VoiceStatus is always
 * VoiceNa, and Video hands back a new NullVideoFacade on each read. Identity, LeaveReason and
 * VideoStatus are auto-properties that keep whatever is assigned.
 */
using Cyvotra.Services.Enums;
using Cyvotra.Services.Interfaces;
using System;

namespace Cyvotra.Services.Facades
{
    public class NullParticipantFacade : IParticipantFacade
    {
        public event EventHandler LastLeaveReasonChanged;
        public event EventHandler VideoStatusChangedEvent;
        /// <summary>
        /// Starts with a no-op handler so the backing delegate is non-null, unlike the two events
        /// above.
        /// </summary>
        public event EventHandler<ParticipantVoiceStatusEventArgs> ParticipantVoiceStatusChanged = (a, c) => { /*No-Op*/ };

        public string Identity { get; set; }
        public LeaveReason LeaveReason { get; set; }
        /// <summary>
        /// Constant for every instance, so two separate participants of this class share Oid 101.
        /// </summary>
        public uint Oid { get { return 101; } }
        public ParticipantVideoStatus VideoStatus { get; set; }
        public ParticipantVoiceStatus VoiceStatus { get { return ParticipantVoiceStatus.VoiceNa; } }
        public void SetConversationOid(uint conversationOid) { throw new System.NotImplementedException(); }
        public void SetLiveIdentityToUse(string identity) { throw new System.NotImplementedException(); }
        public IVideoFacade Video { get { return new NullVideoFacade(); } }
    }
}
