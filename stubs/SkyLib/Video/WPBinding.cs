// Stands in for the native engine's video binding (the IWPBinding COM object that ICyvotraFactory.GetVideoBinding gives).
namespace SkyLibInterop.Video
{
    using System;
    using Cyvotra.Vpwp7.ComBridge;

    /// <summary>
    /// The engine's side of the video library's binding: gives the logger, and on SetBindings
    /// initializes and starts the managed capturer and renderer with the engine's callbacks, which loop the captured
    /// frames back as the far end's video (see <see cref="VideoLoop"/>).
    /// </summary>
    public class WPBinding : IWPBinding
    {
        private readonly WPLogger logger = new WPLogger();

        /// <summary>
        /// Binds the managed capturer and renderer: both are initialized with the engine's callbacks and started.
        /// </summary>
        /// <param name="wpCapturer">Managed implementation of IWPCapturer</param>
        /// <param name="wpRenderer">Managed implementation of IWPRenderer</param>
        public void SetBindings(IWPCapturer wpCapturer, IWPRenderer wpRenderer)
        {
            VideoLoop.Instance.Bind(wpCapturer, wpRenderer);
        }

        /// <summary>
        /// Gives the logger.
        /// </summary>
        /// <param name="wpLogger">The logger</param>
        public void GetLogger(out IWPLogger wpLogger)
        {
            wpLogger = this.logger;
        }

        /// <summary>
        /// Takes the path in isolated storage where files can be written (the loop writes none).
        /// </summary>
        /// <param name="isolatedStoragePath">Full path in isolated storage</param>
        /// <param name="nbrChars">Number of characters of the path to take</param>
        public void SetIsolatedStoragePath(string isolatedStoragePath, int nbrChars)
        {
        }
    }
}
