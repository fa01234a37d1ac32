namespace Cyvotra.Vpwp7.UI
{
    using ComBridge;

    /// <summary>
    /// Used as a singleton to expose the IWPBinding object to clients.
    /// </summary>
    sealed class WPBindingManager
    {
        #region Private members and methods

        /// <summary>
        /// Built once by the static initializer, so Instance needs no locking.
        /// </summary>
        static readonly WPBindingManager instance = new WPBindingManager();

        IWPBinding wpBinding;

        private WPBindingManager() 
        {
        }

        #endregion

        #region Public methods

        public static WPBindingManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Called by the WP side to set the WPBinding object.
        /// </summary>
        /// <param name="wpBindingObject"></param>
        public void SetWPBinding(object wpBindingObject, IWPCapturer wpCapturer, IWPRenderer wpRenderer)
        {
            if (wpBindingObject == null)
            {
                Logger.Log(LogLevel.Error, "SetWPBinding called when it is already set");
            }

            // This cast throws InvalidCastException if the object does not implement IWPBinding.
            wpBinding = (IWPBinding)wpBindingObject;

            string isoStoragePath = Utilities.GetIsolatedStoragePath();
            // The path is handed over before GetLogger and SetBindings, so the native side has it
            // before any other binding call.
            wpBinding.SetIsolatedStoragePath(isoStoragePath, isoStoragePath.Length);

            //
            // Initialize the Logger so we can get log messages.
            //
            IWPLogger logger;
            wpBinding.GetLogger(out logger);

            // Logger is set up before SetBindings, so logging done from then on has a target.
            Logger.Initialize(logger);
            Logger.Log(LogLevel.Info, "Logger ready!");

            //
            // Set the capture and renderer interfaces.
            //
            wpBinding.SetBindings(wpCapturer, wpRenderer);

            Logger.Log(LogLevel.Api, "exit");
        }

        #endregion
    }
}
