/*
 * Answers library service queries with fixed values: the network always reads as connected and the
 * service as valid, no video devices are reported, and every identity is typed as a Cyvotra
 * contact. The only state is the speaker flag set by SelectSpeaker and SelectHandset.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Model;
using Cyvotra.Services.Enums;
using Cyvotra.Services.Facades;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Stubs
{
    public class SkyLibServiceStub : ISkyLibService
    {
        private bool isSpeakerSelected;

        public SyncAsyncCompositeResult<NetworkStatus> RetrieveAndSubscribeToNetworkStatus(Action<NetworkStatus> action)
        {
            // Returns default(NetworkStatus) and an empty subscription; the action is never
            // called, so subscribers see only that initial value.
            return new SyncAsyncCompositeResult<NetworkStatus>(default(NetworkStatus), Disposable.Empty);
        }

        public bool IsNetworkConnected()
        {
            return true;
        }

        public uint GetAvailableVideoDevices(out string[] deviceNames, out string[] paths)
        {
            // Empty arrays rather than null, with a count of 0, so callers can iterate the out
            // values.
            deviceNames = new string[0];
            paths = new string[0];
            return 0;
        }

        public void SelectSpeaker()
        {
            isSpeakerSelected = true;
        }

        public void SelectHandset()
        {
            isSpeakerSelected = false;
        }

        /// <summary>
        /// Reflects the last SelectSpeaker or SelectHandset call; false before either.
        /// </summary>
        public bool IsSpeakerSelected
        {
            get { return isSpeakerSelected; }
        }

        public bool IsValidState { get { return true; } }

        public ComSkyLib.Contact.TYPE GetContactType(string identity)
        {
            // Same type for any identity string, whatever its form.
            return ComSkyLib.Contact.TYPE.CYVOTRA;
        }

        public IDisposable SubscribeToTelephonyNetworkCallStatus(Action<TelephonyNetworkCallStatus> action)
        {
            return Disposable.Empty;
        }
    }
}
