/*
 * Voice state of one participant, values 0 to 9 in declaration order; VoiceUnknown is the default.
 */
namespace Cyvotra.Services
{
    public enum ParticipantVoiceStatus
    {
        VoiceUnknown = 0,
        VoiceNa = 1,
        VoiceAvailable = 2,
        VoiceConnecting = 3,
        Ringing = 4,
        EarlyMedia = 5,
        Listening = 6,
        Speaking = 7,
        VoiceOnHold = 8,
        VoiceStopped = 9
    }
}
