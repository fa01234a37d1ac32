using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Devices;
using System.Windows.Media.Animation;
using System.Windows;
using Microsoft.Xna.Framework;
using System.IO.IsolatedStorage;
using System.Windows.Resources;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Reported through IVideoCamera.State. The interface itself can only request Stop.
    /// </summary>
    public enum CameraStates
    {
        /// <summary>
        /// Zero is the enum default, so an unset state reads as Stopped.
        /// </summary>
        Stopped = 0,
        Capturing = 1
    };

    /// <summary>
    /// The public interface for CameraRenderingControl
    /// </summary>
    public interface IVideoCamera
    {
        /// <summary>
        /// Current camera state
        /// </summary>
        CameraStates State { get; }

        /// <summary>
        /// Current camera orientation
        /// </summary>
        PageOrientation PageOrientation { get; set; }

        /// <summary>
        /// Stops the camera
        /// </summary>
        void Stop();

        /// <summary>
        /// Trigger autofocus on the phone's camera
        /// </summary>
        void Focus();
  
    }
}
