namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Factory method that creates a VideoController
    /// </summary>
    public class VideoControllerFactory
    {
        /// <summary>
        /// Instance of the VideoController factory object.
        /// </summary>
        private static readonly VideoControllerFactory instance;

        /// <summary>
        /// Video Controller instance
        /// </summary>
        private VideoController videoController;

        /// <summary>
        /// Initializes static members of the VideoControllerFactory class
        /// </summary>
        static VideoControllerFactory()
        {
            // Runs on first use of the type. If building the VideoController throws, it surfaces
            // as TypeInitializationException and the type stays unusable.
            instance = new VideoControllerFactory();    
        }
        
        /// <summary>
        /// Prevents a default instance of the VideoControllerFactory class from being created
        /// </summary>
        private VideoControllerFactory()
        {
            // Created eagerly, so every caller of GetVideoController shares one controller and one
            // set of proxies.
            this.videoController = new VideoController();
        }
        
        /// <summary>
        /// Gets the instance of the factory.
        /// </summary>
        public static VideoControllerFactory Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Gets the instance of the IVideoController interface, used to start or stop the camera.
        /// </summary>
        /// <returns>The instance of the IVideoController</returns>
        public IVideoController GetVideoController()
        {
            // Always the same object for the process lifetime.
            return this.videoController;
        }
    }
}
