using System;
using Cyvotra.Vpwp7.ComBridge;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Receives captured frames and exposes the capture stream state
    /// </summary>
    interface IVideoCapturerProxy
    {
        StreamingStates StreamingState { get; }

        event EventHandler<StreamingStateEventArgs> StreamingStateChanged;

        int FrameRate { get; }

        event EventHandler<FrameRateChangedEventArgs> FrameRateChanged;

        /// <summary>
        /// Managed counterpart of IWPCapturerCb.FormatChanged, taking the same CameraFormat struct.
        /// </summary>
        void FormatChanged(CameraFormat cameraFormat);

        void FrameCaptured(Frame frame);
    }
}
