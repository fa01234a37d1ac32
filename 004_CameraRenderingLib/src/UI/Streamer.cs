/*
 * Event data for a streaming state change, holding the state before and after. Both values are
 * fixed at construction.
 */
using System;

namespace Cyvotra.Vpwp7.UI
{
    internal class StreamingStateEventArgs : EventArgs
    {
        public StreamingStates OldState { get; private set; }
        public StreamingStates NewState { get; private set; }   
        public StreamingStateEventArgs(StreamingStates oldState, StreamingStates newState)
        {
            Logger.Log(ComBridge.LogLevel.Api, "Enter");

            this.OldState = oldState;
            this.NewState = newState;

            Logger.Log(ComBridge.LogLevel.Api, "Exit");
        }
    }
}
