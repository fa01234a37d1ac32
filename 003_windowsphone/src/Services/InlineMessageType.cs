/*
 * Kinds of inline entries a conversation can show, covering participant changes, call starts, ends
 * and failures, failed transfers and notifications; values run 0 to 24 without gaps.
 */
namespace Cyvotra.Services
{
    public enum InlineMessageType
    {
        /// <summary>
        /// None is 0, so an unset value means no inline entry.
        /// </summary>
        None = 0,
        ParticipantAdded = 1,
        ParticipantsAdded = 2,
        ParticipantLeft = 3,
        ParticipantRemoved = 4,
        NewConversationStarted = 5,
        NewGroupConversationStarted = 6,
        NewTopicSet = 7,
        Quote = 8,
        Voicemail = 9,
        IncomingCallStarted = 10,
        OutgoingCallStarted = 11,
        MissedCall = 12,
        IncomingCallEnded = 13,
        OutgoingCallEnded = 14,
        CallFailedNoAnswer = 15,
        CallFailedOther = 16,
        FileTransferFailed = 17,
        ContactTransferFailed = 18,
        AddingContactFailedDueToPrivacySettings = 19,
        ThirdPersonMessage = 20,
        ContactRequestAccepted = 21,
        BirthdayNotification = 22,
        UserBlocked = 23,
        VideoMessagePosted = 24
    }
}
