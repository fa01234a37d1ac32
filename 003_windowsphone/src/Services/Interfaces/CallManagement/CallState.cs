namespace Cyvotra.Services.Interfaces.CallManagement
{
    /// <summary>
    /// State of a call in a conversation, as the view models show it.
    /// </summary>
    public enum CallState
    {
        /// <summary>No state known.</summary>
        None = 0,

        /// <summary>The conversation has no call that includes me.</summary>
        NotInCall,

        /// <summary>An outgoing audio call is starting.</summary>
        Starting,

        /// <summary>An outgoing video call is starting.</summary>
        StartingVideoCall,

        /// <summary>An audio call is ringing for me.</summary>
        Incoming,

        /// <summary>A video call is ringing for me.</summary>
        IncomingVideoCall,

        /// <summary>An audio call is live.</summary>
        AudioCall,

        /// <summary>A live call with incoming video only.</summary>
        VideoIncoming,

        /// <summary>A live call with outgoing video only.</summary>
        VideoOutgoing,

        /// <summary>A live call with video both ways.</summary>
        VideoTwoWay,

        /// <summary>The call is on hold here.</summary>
        OnHoldLocally,

        /// <summary>The call is on hold at the far end.</summary>
        OnHoldRemotely,

        /// <summary>A voice mail is being recorded.</summary>
        RecordingVoiceMail,

        /// <summary>A voice mail is being played.</summary>
        PlayingVoicemail,

        /// <summary>The call is ending.</summary>
        Ending,

        /// <summary>The call is in progress: a live audio call (what the chat message vibration waits for).</summary>
        InProgress = AudioCall
    }
}
