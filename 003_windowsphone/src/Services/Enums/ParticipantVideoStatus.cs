/*
 * Video state of one call participant; Unknown is 0, the default.
 */
namespace Cyvotra.Services.Enums
{
    public enum ParticipantVideoStatus
    {
        Unknown = 0,
        NotAvailable = 1,
        Available = 2,
        Connecting = 3,
        Streaming = 4,
        VideoOnHold = 5
    }
}
