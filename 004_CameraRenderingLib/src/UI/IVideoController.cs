using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Devices;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Public interface for the video controller
    /// </summary>
    public interface IVideoController
    {
        /// <summary>
        /// A list of camera types (e.g Camera Front and Camera back) that are supported by this phone.
        /// 
        /// 8wp phones may only have one camera type
        /// </summary>
        IList<CameraType> CameraTypesAvailable { get; }

        /// <summary>
        /// Start the camera of type Type. The element parameter is required for some phones for
        /// setting viewfinder brush
        /// </summary>
        /// <param name="type">Camera type to start</param>
        /// <param name="element">Place holder element for viewfinder</param>
        /// <param name="pageOrientation">Current display orientation</param>
        void StartCamera(CameraType type, Shape element, PageOrientation pageOrientation);

        /// <summary>
        /// Called when the camera has been started
        /// </summary>
        event EventHandler<CameraStartedEventArgs> CameraStarted;


        /// <summary>
        /// Starts rendering of video to the DisplayRegion with a particular Stretch mode.
        /// </summary>
        /// <param name="DisplayRegion">Display region</param>
        /// <param name="StretchMode">Stretch mode</param>
        /// <param name="IsVisible">Whether the renderer is active while not visible</param>
        void StartRenderer(Microsoft.Xna.Framework.Rectangle DisplayRegion, Stretch StretchMode, bool IsVisible);

        /// <summary>
        /// Called when the renderer has been started
        /// </summary>
        event EventHandler<RendererStartedEventArgs> RendererStarted;

        /// <summary>
        /// Initialize the camera wrapper and renderer. This method is called automatically
        /// by both the VideoRendererControl and CameraRenderingControl.
        /// </summary>
        /// <param name="wpBinding">C++ WPBinding object</param>
        void InitializeWPBinding(object wpBinding);
    }
}
