/*
 * Visual phases of a call: starting, ringing, ongoing audio or one-way/two-way video, on hold,
 * disconnecting.
 */
namespace Cyvotra.ViewModels
{
    public enum CallVisualState
    {
        None,

        StartingAudio,

        StartingVideo,

        RingingAudio,

        RingingVideo,

        OngoingAudioCall,

        OngoingVideoCallOneWayIn,

        OngoingVideoCallOneWayOut,

        OngoingVideoCallTwoWay,

        Disconnecting,

        OnHold
    }
}
