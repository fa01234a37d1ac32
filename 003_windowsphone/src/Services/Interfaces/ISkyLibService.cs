/*
 * Declares device and network queries on SkyLib: choosing speaker or handset, network status,
 * listing video devices, contact type by identity, and telephony call status.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Cyvotra.Common;
using ComSkyLib;

namespace Cyvotra.Services.Interfaces
{
    public interface ISkyLibService
    {
        bool IsSpeakerSelected { get; }

        bool IsValidState { get; }
        /// <summary>
        /// Returns the current status right away and also subscribes action to later changes, both
        /// combined in one SyncAsyncCompositeResult.
        /// </summary>
        SyncAsyncCompositeResult<NetworkStatus> RetrieveAndSubscribeToNetworkStatus(Action<NetworkStatus> action);
        bool IsNetworkConnected();

        [SuppressMessage(
            "Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#",
            Justification = "This is a skylib interface")]
        [SuppressMessage(
            "Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#",
            Justification = "This is a skylib interface")]
        uint GetAvailableVideoDevices(out string[] deviceNames, out string[] paths);

        void SelectSpeaker();

        void SelectHandset();

        Contact.TYPE GetContactType(string identity);

        /// <summary>
        /// The returned IDisposable is the handle for the telephony status subscription.
        /// </summary>
        IDisposable SubscribeToTelephonyNetworkCallStatus(Action<TelephonyNetworkCallStatus> action);
    }
}
