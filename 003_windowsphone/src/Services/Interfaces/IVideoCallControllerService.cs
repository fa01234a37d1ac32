using System;
using System.Windows.Shapes;
using Microsoft.Devices;
using Cyvotra.Vpwp7.UI;
using Microsoft.Phone.Controls;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Wraps video call functionalities related to camera.
    /// </summary>
    public interface IVideoCallControllerService
    {
        /// <summary>
        /// Gets the video renderer, which provides an interface for video renderer endpoints.
        /// </summary>
        IVideoRenderer VideoRenderer { get; }

        /// <summary>
        /// Gets the current camera.
        /// </summary>
        CameraType CurrentCamera { get; }

        /// <summary>
        /// Gets the current state of the camera.
        /// </summary>
        CameraStates CurrentCameraState { get; }

        /// <summary>
        /// Starts the camera and registers preview rectangle (which will contain video).
        /// </summary>
        /// <param name="previewRect">The preview rectangle.</param>
        /// <param name="conversationOid">Skylib live cnversation oid.</param>
        void StartCamera(uint conversationOid, Rectangle previewRect, PageOrientation pageOrientation);

        /// <summary>
        /// Stops the service and ends the video call.
        /// </summary>
        void StopCamera(uint conversationOid);

        /// <summary>
        /// Sets the conversation oid of the live call without starting the camera.
        /// </summary>
        void SetLiveCallConversationOid(uint conversationOid);

        /// <summary>
        /// Start and stop take a conversation oid; pause and resume take none.
        /// </summary>
        void StartRenderer(uint conversationOid);
        void StopRenderer(uint conversationOid);
        void PauseRenderer();
        void ResumeRenderer();

        /// <summary>
        /// SwitchCamera needs the preview rectangle and orientation again, like StartCamera.
        /// </summary>
        void ResetCamera();
        void SwitchCamera(Rectangle previewRect, PageOrientation pageOrientation);

        /// <summary>
        /// Notify camera about page orientation changing.
        /// </summary>
        void CameraUpdateOrientation(PageOrientation orientation);

        /// <summary>
        /// rendererCreatedAction runs when a renderer exists for the conversation; the handle
        /// clears it.
        /// </summary>
        IDisposable SetVideoRendererCreatedAction(uint conversationOid, Action rendererCreatedAction);
    }
}
