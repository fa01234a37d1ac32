/*
 * Local video lifecycle values 0 to 13 with no gaps; NotAvailable is 0 and therefore what an unset
 * VideoStatus reads as.
 */
namespace Cyvotra.Services.Enums
{
    public enum VideoStatus
    {
        NotAvailable = 0,
        Available = 1,
        Starting = 2,
        Rejected = 3,
        Running = 4,
        Stopping = 5,
        Paused = 6,
        NotStarted = 7,
        HintIsVideocallReceived = 8,
        Unknown = 9,
        Rendering = 10,
        CheckingSubscription = 11,
        SwitchingDevice = 12,
        Unattached = 13
    }
}
