/*
 * Implements the video call controller with no camera or rendering behind it: every command
 * returns at once, the camera always reads as front-facing and stopped, and VideoRenderer is null.
 * ConversationOid is the only value that keeps what is assigned to it.
 */
using System;
using System.Windows.Shapes;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Reactive;
using Cyvotra.Services.Interfaces;
using Cyvotra.Vpwp7.UI;
using CameraStates = Cyvotra.Vpwp7.UI.CameraStates;

namespace Cyvotra.Services.Stubs
{
    public class VideoCallControllerServiceStub : IVideoCallControllerService
    {
        public uint ConversationOid { get; set; }

        public IVideoRenderer VideoRenderer
        {
            // Always null; no renderer object exists in this class.
            get { return null; }
        }

        public CameraType CurrentCamera
        {
            get { return CameraType.FrontFacing; }
        }

        public CameraStates CurrentCameraState
        {
            get { return CameraStates.Stopped; }
        }

        public void StartCamera(uint conversationOid, Rectangle previewRect, PageOrientation pageOrientation)
        {}

        public void StopCamera(uint conversationOid)
        {}

        public void SetLiveCallConversationOid(uint conversationOid)
        {}

        public void SetLiveCallStarted()
        {}

        /// <summary>
        /// Reads true whatever is assigned; the setter discards its value.
        /// </summary>
        public bool LiveSessionStarted { get { return true; } set { } }

        public void StartRenderer(uint conversationOid)
        {}

        public void StopRenderer(uint conversationOid)
        {}

        public void PauseRenderer()
        { }

        public void ResumeRenderer()
        { }

        public void ResetCamera()
        { }

        public void SwitchCamera(Rectangle previewRect, PageOrientation pageOrientation)
        { }

        public void CameraUpdateOrientation(PageOrientation orientation)
        { }

        /// <summary>
        /// The callback is not stored, so it is never invoked, and disposing the result does
        /// nothing.
        /// </summary>
        public IDisposable SetVideoRendererCreatedAction(uint conversationOid, Action rendererCreatedAction) { return Disposable.Empty; }
    }
}
