using System;

namespace Cyvotra.Vpwp7.UI
{
    /// <summary>
    /// Contains information describing a RendererStarted event.
    /// </summary>
    public class RendererStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of the RendererStartedEventArgs.
        /// </summary>
        /// <param name="succeeded">Indicats whether the renderer started successfully.</param>
        /// <param name="exception">Contains error information if the renderer failed to start.</param>
        /// <param name="videoRenderer">The new renderer.</param>
        public RendererStartedEventArgs(bool succeeded, Exception exception, IVideoRenderer videoRenderer)
        {
            // LogLevel.Api has no letter in Logger.Log, so these Enter/Exit lines are never
            // written.
            Logger.Log(ComBridge.LogLevel.Api, "Enter");

            // Exception and Succeeded are not checked against each other. Callers keep them
            // consistent.
            this.Exception = exception;
            this.Succeeded = succeeded;
            this.VideoRenderer = videoRenderer;

            Logger.Log(ComBridge.LogLevel.Api, "Exit");
        }

        /// <summary>
        /// Contains error information if the renderer failed to start.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Indicates whether the renderer started successfully.
        /// </summary>
        public bool Succeeded { get; private set; }

        /// <summary>
        /// The new renderer.
        /// </summary>
        public IVideoRenderer VideoRenderer { get; private set; }
    }
}
