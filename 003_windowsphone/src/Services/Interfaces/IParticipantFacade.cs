/*
 * Declares one participant of a conversation: identity, leave reason, voice and video status with
 * their change events, and the participant's video through IVideoFacade.
 */
using System;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Facades;
using Cyvotra.Vpwp7.UI;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Encapsulates conversation participants features.
    /// </summary>
    public interface IParticipantFacade
    {
        ParticipantVideoStatus VideoStatus { get; }
        ParticipantVoiceStatus VoiceStatus { get; }

        event EventHandler LastLeaveReasonChanged;
        event EventHandler VideoStatusChangedEvent;
        event EventHandler<ParticipantVoiceStatusEventArgs> ParticipantVoiceStatusChanged;

        string Identity { get; }
        LeaveReason LeaveReason { get; }

        /// <summary>
        /// Set the conversation OID and the identity that this participant facade works with.
        /// </summary>
        void SetConversationOid(uint conversationOid);
        void SetLiveIdentityToUse(string identity);

        IVideoFacade Video { get; }
        uint Oid { get; }
    }
}
