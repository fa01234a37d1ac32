using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Windows.Media;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Possible states of the renderer
    /// </summary>
    public enum RendererStates
    {
        /// <summary>
        /// Renderer is rendering normally
        /// </summary>
        Rendering = 0,
        /// <summary>
        /// Renderer is paused (the video stream is frozen)
        /// </summary>
        Paused = 1,
        /// <summary>
        /// Rendering hasn't been started or has been stoped
        /// </summary>
        Stopped = 2
    };

    /// <summary>
    /// Rendering statistics
    /// </summary>
    public struct RendererStats
    {
        /// <summary>
        /// Width of the display
        /// </summary>
        public uint displayWidth;
        /// <summary>
        /// Height of the display
        /// </summary>
        public uint displayHeight;
        /// <summary>
        /// Width of the phone's screen
        /// </summary>
        public uint screenWidth;
        /// <summary>
        /// Height of the phone's sscreen
        /// </summary>
        public uint screenHeight;
        /// <summary>
        /// Received FPS
        /// </summary>
        public float receivedFps;
        /// <summary>
        /// Displayed FPS
        /// </summary>
        public float displayFps;
        /// <summary>
        /// Average frame decoding time
        /// </summary>
        public uint avgFrameCost;
        /// <summary>
        /// Average loop rate for Update_
        /// </summary>
        public float updaeLoopRate;
        /// <summary>
        /// Average loop rate for Draw
        /// </summary>
        public float drawLoopRate;
    }

    /// <summary>
    /// Public interface for a video renderer. Please inherit from the VideoRendererControl instead of directly implementing this interface.
    /// </summary>
    public interface IVideoRenderer
    {
        /// <summary>
        /// Current rendering state
        /// </summary>
        RendererStates State { get; }

        /// <summary>
        /// Portion of the rendering area where the video will be rendered
        /// </summary>
        Rectangle DisplayRegion { get; set; }

        /// <summary>
        /// Defines how the video will be scaled to the rendering area
        /// </summary>
        Stretch StretchMode { get; set; }

        /// <summary>
        /// Normally set to true. When set to false, the renderer is paused when the app goes to the background
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Rendering statistics
        /// </summary>
        RendererStats Statistics { get; }

        /// <summary>
        /// Pauses the rendering
        /// </summary>
        void Pause();

        /// <summary>
        /// Resumes the rendering (if paused)
        /// </summary>
        void Resume();

        /// <summary>
        /// Stops the rendering
        /// </summary>
        void Stop();



        /// <summary>
        /// Call from the Update_ method inside Game class.
        /// </summary>
        /// <param name="graphicsDevice">Graphics device used by the Game</param>
        void Update(GraphicsDevice graphicsDevice);

        /// <summary>
        /// Call from the Draw method in the Game class
        /// </summary>
        /// <param name="spriteBatch">Sprite batch used by the Game</param>
        void Draw(SpriteBatch spriteBatch);

        /// <summary>
        /// Triggers a new layout calculation for the renderer
        /// </summary>
        void UpdateLayout();

    }
}
