namespace Cyvotra.Vpwp7.UI
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// Video capturer proxy that implements IpWPCapturer and IpVideoCapturerProxy is the proxy used between VC and video controller.
    /// It inteacts with VC via IpWPCapturer interfaces and consumers change the proxy via IpVideoCapturerProxy interface.
    /// </summary>
    /// <remarks>All public functions are not reference counted. The reference counting is present in VideoCamera/VideoRenderer instances</remarks>
    internal class VideoCapturerProxy : IWPCapturer, IVideoCapturerProxy
    {
        /// <summary>
        /// Initial value only. FrameRateChanged is not raised for it.
        /// </summary>
        private const int DefaultFrameRate = 15;

        /// <summary>
        /// Lock object to ensure that status change updates are atomic
        /// </summary>
        private object streamingStateLockObject = new object();
        /// <summary>
        /// Read only in Initialize to report the performance score. It is not null-checked here, so
        /// a null fails there.
        /// </summary>
        private DeviceCaps deviceCaps;

        /// <summary>
        /// Initializes a new instance of the VideoCapturerProxy class
        /// </summary>
        /// <param name="deviceCaps">Device capabilities</param>
        public VideoCapturerProxy(DeviceCaps deviceCaps)
        {
            // State machine: UnInitialized -> Initialized -> Running -> Initialized ->
            // UnInitialized. Every transition goes through ChangeStatus, which throws on any other
            // order.
            StreamingState = StreamingStates.UnInitialized;
            FrameRate = DefaultFrameRate;
            this.deviceCaps = deviceCaps;
        }

        /// <summary>
        /// Gets the instance of IpWPCapturerCb interface used as a call back. The implementation is owned by VC.
        /// </summary>
        public IWPCapturerCb wpCapturerCb { get; private set; }

        /// <summary>
        /// Gets the current streaming state
        /// </summary>
        public StreamingStates StreamingState { get; private set; }

        /// <summary>
        /// Gets the current frame rate
        /// </summary>
        public int FrameRate { get; private set; }

        /// <summary>
        /// Event to notify when the StreamingState of the Video Capturer changes between 
        /// Initialize, UnInitialized, Started and Stopped
        /// </summary>
        public event EventHandler<StreamingStateEventArgs> StreamingStateChanged;

        /// <summary>
        /// Event to notify when FrameRate of the capturer changes.
        /// </summary>
        public event EventHandler<FrameRateChangedEventArgs> FrameRateChanged;

        /// <summary>
        /// Initialize the proxy. Implementation is from IpWPCapturer.
        /// </summary>
        /// <param name="wpCaptureCb">IpWPCapturerCb an implementation of capturer call back interface impelemented by VC</param>
        void IWPCapturer.Initialize(IWPCapturerCb wpCaptureCb)
        {
            Logger.Log(LogLevel.Api, "enter");

            lock (this.streamingStateLockObject)
            {
                // The state changes before the callback is stored. If Initialize is called twice
                // it throws and keeps the existing callback. StreamingStateChanged handlers see
                // Initialized while wpCapturerCb is not yet set.
                this.ChangeStatus(StreamingStates.UnInitialized, StreamingStates.Initialized);
                this.wpCapturerCb = wpCaptureCb;
                // The score is sent once per Initialize. If it throws, the state stays Initialized
                // with the callback already set.
                this.wpCapturerCb.SetDevicePerformance(this.deviceCaps.GetPerformanceScore());
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        /// <summary>
        /// Uninitialize the proxy. Implementation is from IpWPCapturer.
        /// </summary>
        void IWPCapturer.UnInitialize()
        {
            Logger.Log(LogLevel.Api, "enter");

            lock (this.streamingStateLockObject)
            {
                this.ChangeStatus(StreamingStates.Initialized, StreamingStates.UnInitialized);
                // With the callback cleared, FormatChanged and FrameCaptured drop calls until the
                // next Initialize. UnInitialize while Running throws, so Stop must come first.
                this.wpCapturerCb = null;
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        /// <summary>
        /// Set the max frame rate of the captured video
        /// </summary>
        /// <param name="frameRate">Max frame rate of the video</param>
        void IWPCapturer.SetFrameRate(int frameRate)
        {
            Logger.Log(LogLevel.Api, "enter " + frameRate);

            // Setting the same rate again raises no event. Any value, including zero or negative,
            // is stored in any streaming state.
            if (this.FrameRate != frameRate)
            {
                int oldFrameRate = this.FrameRate;
                this.FrameRate = frameRate;

                if (this.FrameRateChanged != null)
                {
                    this.FrameRateChanged(this, new FrameRateChangedEventArgs(oldFrameRate, this.FrameRate));
                }
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        /// <summary>
        /// Start streaming captured video
        /// </summary>
        void IWPCapturer.Start()
        {
            Logger.Log(LogLevel.Api, "enter");

            lock (this.streamingStateLockObject)
            {
                // Valid only from Initialized. Calling Start before Initialize or while Running
                // throws InvalidOperationException.
                this.ChangeStatus(StreamingStates.Initialized, StreamingStates.Running);
            }

            Logger.Log(LogLevel.Api, "exit");
        }
        
        /// <summary>
        /// Stop stream  captured video
        /// </summary>
        void IWPCapturer.Stop()
        {
            Logger.Log(LogLevel.Api, "enter");
            
            lock (this.streamingStateLockObject)
            {
                // Stop returns to Initialized, not UnInitialized, so Start can follow again
                // without re-initializing.
                this.ChangeStatus(StreamingStates.Running, StreamingStates.Initialized);
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        /// <summary>
        /// Change the streaming state and notify the StreamingStateChanged event if there's a state transition
        /// </summary>
        /// <param name="expectedStatus">The expected current state of State Machine. The call will fail if current state is different than expected.</param>
        /// <param name="toStatus">The new state of State Machine</param>
        private void ChangeStatus(StreamingStates expectedStatus, StreamingStates toStatus)
        {
            // A rejected transition logs Fatal and throws without changing the state or raising
            // the event.
            if (expectedStatus != this.StreamingState)
            {
                string message = string.Format("Invalid streaming state. Current State:{0} expected: {1}", this.StreamingState, expectedStatus);
                Logger.Log(LogLevel.Fatal, message);
                throw new InvalidOperationException(message);
            }

            StreamingStates oldState = this.StreamingState;
            this.StreamingState = toStatus;

            // Handlers run while the caller holds streamingStateLockObject.
            if (this.StreamingStateChanged != null)
            {
                this.StreamingStateChanged(this, new StreamingStateEventArgs(oldState, this.StreamingState));
            }
        }

        /// <summary>
        /// Notifies the capturer call back when the format (e.g., resolution) changed
        /// </summary>
        /// <param name="cameraFormat">New capture format</param>
        public void FormatChanged(CameraFormat cameraFormat)
        {
            // Format changes are dropped while no callback is set.
            if (this.wpCapturerCb != null)
            {
                this.wpCapturerCb.FormatChanged(cameraFormat);
            }
        }

        /// <summary>
        /// Passes a captured frame to the capturer call back implemented by VC
        /// </summary>
        /// <param name="frame">The structure containing capture frame information</param>
        public void FrameCaptured(Frame frame)
        {
            if (this.wpCapturerCb != null)
            {
                // C# requires every field of this struct to be assigned before it is passed. A new
                // field in FrameInfo must also be set here.
                FrameInfo frameInfo;
                frameInfo.Orientation = frame.Orientation;
                this.wpCapturerCb.FrameCaptured(frame.Buffer.Pointer, (int)frame.Buffer.Size, frameInfo);
            }
        }
    }
}
