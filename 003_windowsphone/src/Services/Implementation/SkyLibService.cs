/*
 * Owns a SkyLib instance. It creates, configures, starts and stops it, and forwards sound-device,
 * background-mode and video-device calls to it. A successful StartSkyLib records its teardown
 * steps in delegatedDisposables: stopping the library and removing the connection-status and
 * telephony-call handlers. IsStarted checks whether that holder exists, and StopSkyLib or Dispose
 * runs it. Library connection events and phone-call events are mapped to NetworkStatus and
 * TelephonyNetworkCallStatus and pushed to subscribers kept in thread-safe sets. The static
 * constructor initialises Utility with the database path before any instance starts the library.
 */
using System;
using System.Globalization;
using ComSkyLib;
using Microsoft.Phone.Reactive;
using Cyvotra.Common;
using Cyvotra.Extensions;
using Cyvotra.Services.Interfaces;
using Cyvotra.Settings;
using Cyvotra.Vpwp7.UI;
using VideoBinding = Cyvotra.Common.VideoBinding;

namespace Cyvotra.Services.Implementation
{
    public sealed class SkyLibService : ISkyLibService, ISkyLibStarterService, IDisposable
    {
        private const bool StartSkyLibBlocking = true;

        private const string WaveOutDeviceId = "";
        private const string SpeakerCallInDeviceId = "1";
        private const string SpeakerCallOutDeviceId = "1";
        private const string HandsetCallInDeviceId = "0";
        private const string HandsetCallOutDeviceId = "0";

        /// <summary>
        /// Used for both the foreground and background periodic network scheduler intervals, ten
        /// minutes each.
        /// </summary>
        private const int PeriodicSchedulerIntervalInSeconds = 600;


        private readonly IDisposeGuard disposeGuard = new SynchronizedDisposeGuard("SkyLibService");

        /// <summary>
        /// Holds the teardown steps registered by a successful StartSkyLib; it is non-null exactly
        /// while the library counts as started.
        /// </summary>
        private DelegatingDisposable delegatedDisposables;
        /// <summary>
        /// Set by StartSkyLib and cleared by StopSkyLibInternal. The SkyLib property restarts the
        /// library when it is null.
        /// </summary>
        private SkyLib skylib;

        private bool isInBackgroundMode;

        /// <summary>
        /// Static, so the video binding is set up once per process, even across stop and restart or
        /// several service instances.
        /// </summary>
        private static bool isVideoInitialized;

        /// <summary>
        /// Filled by the subscribe methods, emptied by their disposables, and read by the event
        /// handlers below.
        /// </summary>
        private readonly ThreadSafeHashSet<Action<NetworkStatus>> connectionStatusChangedActions = new ThreadSafeHashSet<Action<NetworkStatus>>();
        private readonly ThreadSafeHashSet<Action<TelephonyNetworkCallStatus>> telephonyNetworkCallstatusActions = new ThreadSafeHashSet<Action<TelephonyNetworkCallStatus>>();
        
        public SkyLibService()
        {
            // The library is started during construction, so a new service is running unless Start
            // returned false.
            StartSkyLib();
        }

        #region IDispose

        public void Dispose()
        {
            DebugHelper.TraceEnter();

            // Teardown runs only when disposeGuard allows it and a start has succeeded. This field
            // is not cleared here, unlike in StopSkyLib.
            if (this.disposeGuard.CanDispose)
            {
                if (this.delegatedDisposables != null)
                {
                    this.delegatedDisposables.Dispose();
                }
            }

            DebugHelper.TraceExit();
        }
        #endregion


        public SkyLib SkyLib
        {
            get
            {
                // Reading this property on a stopped service starts the library again. Suspend and
                // Resume go through it, so they can restart it.
                if (this.skylib == null)
                {
                    this.StartSkyLib();
                }
                return this.skylib;
            }
        }

        public bool IsNetworkConnected()
        {
            // Any status other than ONLINE counts as not connected.
            return (this.skylib.GetConnStatus() == GI.CONNSTATUS.ONLINE);
        }

        private bool IsStarted
        {
            get
            {
                return this.delegatedDisposables != null;
            }
        }

        public bool IsInBackgroundMode
        {
            get
            {
                return this.isInBackgroundMode;
            }
        }

        public bool IsSpeakerSelected
        {
            get;
            private set;
        }

        static SkyLibService()
        {
            Utility.Initialize(DatabaseStoragePath);
        }

        public void StartSkyLib()
        {
            DebugHelper.TraceEnter();

            // Repeated calls on a running service do nothing.
            if (this.IsStarted)
            {
                return;
            }

            // This is reached when an earlier Start returned false: skylib is still set but no
            // teardown was registered, so this call throws.
            if (this.skylib != null)
            {
                throw new InvalidOperationException("Skylib must be null when starting");
            }
            
            var logFilePath = (AppSettings.EnableSkylibLogsSetting) ? Utility.GetFullLogPath() : string.Empty;
            
            // Platform setup and the debug listener reset happen before the SkyLib object is
            // created.
            GI.InitPlatform(logFilePath, true, true);
            Utility.ResetDebugListener();

            this.skylib = new SkyLib(UIVersionString, DatabaseStoragePath, false, false);
            // Re-enabling the Mobile setting
            Setup setup = this.skylib.GetSetup();
            // Settings are written after construction and before Start, so the library starts with
            // mobile mode and the 600-second scheduler intervals already in place.
            setup.SetInt("*Lib/PM/MobileModeEnabled", 1);
            setup.SetInt("*Lib/PeriodicNetworkScheduler/Default/Foreground", PeriodicSchedulerIntervalInSeconds);
            setup.SetInt("*Lib/PeriodicNetworkScheduler/Default/Background", PeriodicSchedulerIntervalInSeconds);

            if (AppSettings.EnableAudioApiRecordings)
            {
                // The audio recording goes next to the log file, using the log path with
                // ".api.dat.log" appended.
                setup.SetStr("*Lib/Audio/BackboneRecorder", Utility.GetFullLogPath() + ".api.dat.log");
                setup.SetInt("*Lib/Audio/BackboneRecorderConfig", 7);
            }

            // The video binding is initialized only once per process.
            if (!isVideoInitialized)
            {
                VideoControllerFactory.Instance.GetVideoController().InitializeWPBinding(Utility.GetVideoBinding());
                isVideoInitialized = true;
            }

            // On failure nothing below is wired: no language, no sound devices and no handlers,
            // and IsStarted stays false.
            var startResult = this.skylib.Start(StartSkyLibBlocking);
            
            if (startResult)
            {
                this.SetSkyLibPhoneLanguage();
                // This also resets IsSpeakerSelected to false on every start.
                this.SelectHandset(); // Handset is default.

                // Each teardown step is registered right after its resource is set up, so
                // disposing undoes the stop and both handler subscriptions.
                this.delegatedDisposables = new DelegatingDisposable();
                this.delegatedDisposables.Add(this.StopSkyLibInternal);
                this.skylib.ConnStatusChangeEvent += ConnStatusChangeEvent;
                this.delegatedDisposables.Add(() => this.skylib.ConnStatusChangeEvent -= ConnStatusChangeEvent);
                Utility.CallNotification += OnTelephonyNetworkCallEvent;
                this.delegatedDisposables.Add(() => Utility.CallNotification -= OnTelephonyNetworkCallEvent);
            }

            DebugHelper.TraceExit();
        }

        public void StopSkyLib()
        {
            DebugHelper.TraceEnter();

            if (this.IsStarted)
            {
                this.delegatedDisposables.Dispose();
                // Clearing the field lets a later StartSkyLib run again; StopSkyLibInternal has
                // already cleared skylib.
                this.delegatedDisposables = null;
            }

            DebugHelper.TraceExit();
        }

        public void Suspend()
        {
            SkyLib.Suspend();
        }

        public void Resume()
        {
            SkyLib.Resume();
        }

        public void GotoBackgroundMode()
        {
            // Uses the field directly, so a started library is needed. The flag changes only after
            // the call returns.
            skylib.ChangeBackgroundMode(true);
            this.isInBackgroundMode = true;
        }

        public void ResumeBackgroundMode()
        {
            skylib.ChangeBackgroundMode(false);
            this.isInBackgroundMode = false;
        }

        public void SelectHandset()
        {
            DebugHelper.TraceEnter();
            this.skylib.SelectSoundDevices(HandsetCallInDeviceId, HandsetCallOutDeviceId, WaveOutDeviceId);
            // IsSpeakerSelected mirrors the last device choice made through this service.
            this.IsSpeakerSelected = false;
            DebugHelper.TraceExit();
        }

        public void SelectSpeaker()
        {
            DebugHelper.TraceEnter();
            this.skylib.SelectSoundDevices(SpeakerCallInDeviceId, SpeakerCallOutDeviceId, WaveOutDeviceId);
            this.IsSpeakerSelected = true;
            DebugHelper.TraceExit();
        }

        public uint GetAvailableVideoDevices(out string[] deviceNames, out string[] paths)
        {
            return this.skylib.GetAvailableVideoDevices(out deviceNames, out paths);
        }

        public SyncAsyncCompositeResult<NetworkStatus> RetrieveAndSubscribeToNetworkStatus(Action<NetworkStatus> action)
        {
            VerifyArgument.IsNotNull(action, "action");
            // The action is added before the current status is read, so a change raised between
            // the two still reaches it. The result carries both the current status and the
            // disposable that unsubscribes.
            this.connectionStatusChangedActions.Add(action);
            NetworkStatus networkSatus = IsNetworkConnected()
                ? NetworkStatus.Connected
                : NetworkStatus.Disconnected;
            IDisposable resultsScope = Disposable.Create(() => this.connectionStatusChangedActions.Remove(action));
            return new SyncAsyncCompositeResult<NetworkStatus>(networkSatus, resultsScope);
        }

        public IDisposable SubscribeToTelephonyNetworkCallStatus(Action<TelephonyNetworkCallStatus> action)
        {
            VerifyArgument.IsNotNull(action, "action");
            this.telephonyNetworkCallstatusActions.Add(action);
            // Until disposed, the action receives every call state mapped in
            // OnTelephonyNetworkCallEvent.
            return Disposable.Create(() => telephonyNetworkCallstatusActions.Remove(action));
        }

        public bool IsValidState
        {
            get
            {
                return this.skylib.GetLibStatus() == GI.LIBSTATUS.RUNNING;
            }
        }

        public ComSkyLib.Contact.TYPE GetContactType(string identity)
        {
            return this.skylib.GetContactType(identity);
        }

        #region Private Helpers

        private void StopSkyLibInternal()
        {
            DebugHelper.TraceEnter();

            this.skylib.Stop();
            // Nulling skylib lets StartSkyLib pass its null check next time and makes the SkyLib
            // property restart the library lazily.
            this.skylib = null;

            DebugHelper.TraceExit();
        }

        private void ConnStatusChangeEvent(object sender, GI.OnConnStatusChangeEventArgs e)
        {
            DebugHelper.TraceEnter();

            NetworkStatus status;
            // Only ONLINE maps to Connected; OFFLINE and every other status map to Disconnected.
            switch (e.connStatus)
            {
                case GI.CONNSTATUS.ONLINE:
                    status = NetworkStatus.Connected;
                    break;

                case GI.CONNSTATUS.OFFLINE:
                default:
                    status = NetworkStatus.Disconnected;
                    break;
            }
            // All current subscribers get the same mapped status.
            this.connectionStatusChangedActions.ToReadOnlyCollection().ForEach(action => action(status));

            DebugHelper.TraceExit();
        }

        private void SetSkyLibPhoneLanguage()
        {
            // The two-letter code of the UI culture, e.g. "en" for en-US.
            string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            this.skylib.SetUIStrProp(SkyLib.UIPROP.UIPROP_LANGUAGE, language);
        }

        private static string DatabaseStoragePath
        {
            get
            {
                // Built from the product id under the application's isolated-store data folder.
                // The same path goes to Utility.Initialize and to the SkyLib constructor.
                return @"\Applications\Data\" + StringResourceHelper.ProductId + @"\Data\IsolatedStore\";
            }
        }

        private static string UIVersionString
        {
            get
            {
                // Three parts joined by slashes: platform id, application version, then the
                // optional UI string.
                return Constants.WindowsPhonePlatformID + @"/" + ApplicationVersion.Version + @"/" + Constants.WindowsPhoneOptionalUIString;
            }
        }

        private void OnTelephonyNetworkCallEvent(Utility.CallState state)
        {
            TelephonyNetworkCallStatus status;
            switch (state)
            {
                case Utility.CallState.NEW_INCOMING:
                {
                    status = TelephonyNetworkCallStatus.IncomingCall;
                    break;
                }
                case Utility.CallState.CONNECTED:
                {
                    status = TelephonyNetworkCallStatus.ConnectedCall;
                    break;
                }
                case Utility.CallState.DISCONNECTED:
                {
                    status = TelephonyNetworkCallStatus.IdleCall;
                    break;
                }
                case Utility.CallState.NEW_OUTGOING:
                {
                    status = TelephonyNetworkCallStatus.OutgoingCall;
                    break;
                }
                case Utility.CallState.ON_HOLD:
                {
                    // ON_HOLD is reported as poor or no coverage, and states not listed here
                    // become Unknown.
                    status = TelephonyNetworkCallStatus.PhoneLinePoorOrNoCoverage;
                    break;
                }
                default:
                {
                    status = TelephonyNetworkCallStatus.Unknown;
                    break;
                }
            }
            this.telephonyNetworkCallstatusActions.ToReadOnlyCollection().ForEach(action => action(status));
        }
        #endregion
    }
}
