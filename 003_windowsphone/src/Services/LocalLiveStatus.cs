/*
 * Local call state values; declaration order is not numeric order and no member is 4.
 */
namespace Cyvotra.Services
{
    public enum LocalLiveStatus
    {
        None = 0,
        /// <summary>No call (the same as None).</summary>
        IdleNoCall = None,
        Starting = 1,
        RingingForMe = 2,
        ImLive = 3,
        OnHoldLocally = 5,
        OnHoldRemotely = 6,
        OthersAreLive = 7,
        /// <summary>
        /// Value 11 sits here among lower values, so sorting by number puts it after RecentlyLive.
        /// </summary>
        OthersAreLiveFull = 11,
        PlayingVoiceMessage = 8,
        RecordingVoiceMessage = 9,
        RecentlyLive = 10,
        Transferring = 12
    }
}
