namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Possible states of a video stream
    /// </summary>
    enum StreamingStates
    {
        /// <summary>
        /// VideoRendererProxy moves only one step at a time along UnInitialized, Initialized,
        /// Running.
        /// </summary>
        UnInitialized = 0,
        Initialized = 1,
        Running = 2
    }

    /// <summary>
    /// Color formats of frame buffers
    /// </summary>
    enum ColorFormats
    {
        BGR565 = 0,
        BGRA32 = 1,
        IMC4 = 2,
        NV21 = 3
    }
}
