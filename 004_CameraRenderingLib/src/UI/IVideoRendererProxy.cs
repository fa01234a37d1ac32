namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Supplies frames to the renderer and receives its statistics
    /// </summary>
    interface IVideoRendererProxy
    {
        /// <summary>
        /// Returns null when the stream is not Running or no new frame arrived.
        /// </summary>
        Frame GetNextFrame(ColorFormats colorFormat);

        void UpdateStats(RendererStats rendererStats);
    }
}
