/*
 * Controls the camera preview and remote video renderer for the single live call conversation.
 * Camera and renderer are requested from an IVideoController, whose results arrive later in
 * CameraStarted and RendererStarted handlers; each handler detaches itself after one event and
 * keeps the delivered object in a field. SetLiveCallConversationOid must be called first, because
 * start and stop requests for any other conversation object id are ignored. Per-conversation
 * callbacks registered with SetVideoRendererCreatedAction run once the renderer for the live
 * conversation exists.
 */
using System;
using System.Collections.Generic;
using Microsoft.Devices;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Reactive;
using Microsoft.Xna.Framework;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;
using Cyvotra.Vpwp7.UI;
using Size = System.Windows.Size;
using STShape = System.Windows.Shapes.Shape;
using STStretch = System.Windows.Media.Stretch;

namespace Cyvotra.Services.Implementation
{
    public sealed class VideoCallControllerService : IVideoCallControllerService
    {
        readonly IVideoController videoController;
        IVideoCamera videoCamera;
        IVideoRenderer videoRenderer;
        CameraType currentCamera;
        readonly Dictionary<uint, Action> videoRendererCreatedActions = new Dictionary<uint, Action>();
        /// <summary>
        /// True from StartCamera's request until CameraStarted fires, so a second StartCamera in
        /// between does not issue another request.
        /// </summary>
        bool cameraIsStarting;
        /// <summary>
        /// Orientation remembered for the camera; applied when the camera arrives and updated by
        /// CameraUpdateOrientation.
        /// </summary>
        PageOrientation pageOrientation;
        /// <summary>
        /// Live call's conversation id, 0 until SetLiveCallConversationOid is called; each
        /// Start/Stop method taking an id compares against it.
        /// </summary>
        uint conversationOid;

        public VideoCallControllerService(IVideoController videoController)
        {
            VerifyArgument.IsNotNull(videoController, "videoController");

            this.videoController = videoController;

            // Should we start with front-facing camera?
            currentCamera = Camera.IsCameraTypeSupported(CameraType.FrontFacing) ? CameraType.FrontFacing : CameraType.Primary;
        }

        #region IVideoCallControllerService implementation

        public IVideoRenderer VideoRenderer
        {
            get { return videoRenderer; }
        }

        public CameraType CurrentCamera
        {
            get { return currentCamera; }
        }

        public CameraStates CurrentCameraState
        {
            get
            {
                // Without a camera object, including while a start is pending, the state reads as
                // Stopped.
                return videoCamera == null ? CameraStates.Stopped : videoCamera.State;
            }
        }

        public void StartCamera(uint conversationOid, System.Windows.Shapes.Rectangle previewRect, PageOrientation pageOrientation)
        {
            DebugHelper.TraceEnter();

            if (conversationOid != this.conversationOid)
            {
                return;
            }

            // Only one start request is outstanding at a time; an existing camera must be stopped
            // first, as SwitchCamera does.
            if (videoCamera == null && cameraIsStarting == false)
            {
                cameraIsStarting = true;
                // Subscribed before the start call so that a completion raised during the call is
                // not missed.
                videoController.CameraStarted += OnVideoControllerCameraStarted;
                videoController.StartCamera(currentCamera, previewRect, pageOrientation);

                this.pageOrientation = pageOrientation;
            }

            DebugHelper.TraceExit();
        }

        public void StopCamera(uint conversationOid)
        {
            DebugHelper.TraceEnter();

            if (conversationOid != this.conversationOid)
            {
                return;
            }

            if (videoCamera != null)
            {
                if (videoCamera.State != CameraStates.Stopped)
                {
                    videoCamera.Stop();
                }
                // The reference is cleared even when the camera was already stopped, so the next
                // StartCamera requests a new one.
                videoCamera = null;
            }

            DebugHelper.TraceExit();
        }

        public void SetLiveCallConversationOid(uint conversationOid)
        {
            this.conversationOid = conversationOid;
        }

        public void StartRenderer(uint conversationOid)
        {
            DebugHelper.TraceEnter();

            if (conversationOid != this.conversationOid)
            {
                return;
            }

            if (videoRenderer == null)
            {
                videoController.RendererStarted += OnVideoControllerRendererStarted;
                // Requested with an empty rectangle and UniformToFill stretch; the renderer itself
                // arrives later in OnVideoControllerRendererStarted.
                videoController.StartRenderer(Rectangle.Empty, STStretch.UniformToFill, true);
            }

            DebugHelper.TraceExit();
        }

        public void StopRenderer(uint conversationOid)
        {
            DebugHelper.TraceEnter();

            if (conversationOid != this.conversationOid)
            {
                return;
            }

            // Stopping and clearing happen together, and only for a renderer whose state is not
            // yet Stopped.
            if (videoRenderer != null && videoRenderer.State != RendererStates.Stopped)
            {
                videoRenderer.Stop();
                videoRenderer = null;
            }

            DebugHelper.TraceExit();
        }

        public void PauseRenderer()
        {
            DebugHelper.TraceEnter();

            // You can't start pause since you cannot set DsHost's IsVisible property to true, if state is RendererStates.Uninitialized
            if (videoRenderer != null && videoRenderer.State == RendererStates.Rendering)
            {
                // Pause if only if DsHost's state is started, otherwise DsHost will call ResumeRendering()
                // which will throw exception because Resume() is called un-paired with Pause()
                videoRenderer.Pause();
                // Hiding follows the pause so the renderer is invisible while paused;
                // ResumeRenderer makes it visible again.
                videoRenderer.IsVisible = false;
            }

            DebugHelper.TraceExit();
        }

        public void ResumeRenderer()
        {
            DebugHelper.TraceEnter();

            // Only call Resume() if the VideoRenderer is paused.
            if (videoRenderer != null && videoRenderer.State == RendererStates.Paused)
            {
                // DsHost's ResumeRendering() will first call Resume(), then set IsVisible to true
                videoRenderer.Resume();
            }

            // Visibility is restored whenever a renderer exists, whether or not it was paused.
            if (videoRenderer != null)
            {
                videoRenderer.IsVisible = true;
            }

            DebugHelper.TraceExit();
        }

        public void ResetCamera()
        {
            DebugHelper.TraceEnter();

            // Should we start with front-facing camera?
            currentCamera = Camera.IsCameraTypeSupported(CameraType.FrontFacing) ? CameraType.FrontFacing : CameraType.Primary;

            DebugHelper.TraceExit();
        }

        public void SwitchCamera(System.Windows.Shapes.Rectangle previewRect, PageOrientation pageOrientation)
        {
            DebugHelper.TraceEnter();

            // Toggles between Primary and FrontFacing, then restarts with the stored live
            // conversation id so the id checks in StopCamera and StartCamera pass; StopCamera
            // clears the camera first so StartCamera issues a new request.
            currentCamera = currentCamera == CameraType.FrontFacing ?
                CameraType.Primary : CameraType.FrontFacing;

            StopCamera(conversationOid);
            StartCamera(conversationOid, previewRect, pageOrientation);

            DebugHelper.TraceExit();
        }

        public void CameraUpdateOrientation(PageOrientation orientation)
        {
            DebugHelper.TraceEnter();

            // Stored even without a camera, so a camera that starts later picks it up in
            // OnVideoControllerCameraStarted.
            pageOrientation = orientation;

            if (videoCamera != null)
            {
                videoCamera.PageOrientation = orientation;
            }

            DebugHelper.TraceExit();
        }

        /// <summary>
        /// Sets the action to call when received request to create video renderer for given conversation.
        /// </summary>
        /// <param name="conversationOid">The conversation OID.</param>
        /// <param name="rendererCreatedAction">The action to execute.</param>
        /// <returns>Removes the action for the conversation again when disposed.</returns>
        public IDisposable SetVideoRendererCreatedAction(uint conversationOid, Action rendererCreatedAction)
        {
            // A later registration for the same id replaces the earlier action; disposing the
            // returned object removes the entry for that id, whichever action it then holds.
            videoRendererCreatedActions[conversationOid] = rendererCreatedAction;
            return Disposable.Create(() => 
                {
                    videoRendererCreatedActions[conversationOid] = null;
                    videoRendererCreatedActions.Remove(conversationOid);
                });
        }

        #endregion // IVideoCallControllerService implementation

        void OnVideoControllerCameraStarted(object sender, CameraStartedEventArgs e)
        {
            DebugHelper.TraceEnter();

            // Only handle only once, until which we have video camera
            videoController.CameraStarted -= OnVideoControllerCameraStarted;
            // Cleared on failure too, so a failed start can be retried by calling StartCamera
            // again; on failure videoCamera stays null.
            cameraIsStarting = false;
            if (e.Succeeded)
            {
                videoCamera = e.VideoCamera;

                if (videoCamera != null)
                {
                    videoCamera.PageOrientation = pageOrientation;
                }
            }

            DebugHelper.TraceExit();
        }

        void OnVideoControllerRendererStarted(object sender, RendererStartedEventArgs e)
        {
            DebugHelper.TraceEnter();

            // Only handle only once, until which we have video renderer
            videoController.RendererStarted -= OnVideoControllerRendererStarted;
            if (e.Succeeded)
            {
                videoRenderer = e.VideoRenderer;

                // Only the action for the live conversation id runs; actions registered for other
                // ids stay stored without running.
                if (videoRendererCreatedActions.ContainsKey(conversationOid))
                {
                    videoRendererCreatedActions[conversationOid]();
                }
            }

            DebugHelper.TraceExit();
        }
    }
}
