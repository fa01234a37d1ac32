/*
 * Conversation message kinds with explicit, widely spaced values, so the number rather than the
 * declaration position identifies each kind. No member is 0, so default(MessageType) is not a
 * named kind.
 */
namespace Cyvotra.Services
{
    public enum MessageType
    {
        ConferenceMetadataChanged = 2,
        NewConferenceSpawned = 4,
        UsersAddedToConference = 10,
        UsersApplyingToConference = 11,
        UserKickedFromConference = 12,
        UserLeftConference = 13,
        UserRankChanged = 21,
        LiveSessionStarted = 30,
        LiveSessionEnded = 39,
        UserRequestedAuthorization = 50,
        UserGrantedAuthorisation = 51,
        UserBlocked = 53,
        UserPostedThirdPersonMessage = 60,
        UserPostedMessage = 61,
        ContactCardsPosted = 63,
        SmsPosted = 64,
        VoicemailPosted = 67,
        FilesPosted = 68,
        VideoMessagePosted = 70,
        BirthdayNotification = 110
    }
}
