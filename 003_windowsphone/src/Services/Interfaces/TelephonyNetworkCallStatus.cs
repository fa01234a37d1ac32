namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// State of a call of the phone's own (cellular) telephony.
    /// </summary>
    public enum TelephonyNetworkCallStatus
    {
        /// <summary>Unknown state.</summary>
        Unknown = 0,

        /// <summary>No cellular call.</summary>
        IdleCall,

        /// <summary>A cellular call is ringing.</summary>
        IncomingCall,

        /// <summary>A cellular call is being made.</summary>
        OutgoingCall,

        /// <summary>A cellular call is connected.</summary>
        ConnectedCall,

        /// <summary>The phone line is poor or has no coverage.</summary>
        PhoneLinePoorOrNoCoverage
    }
}
