/*
 * Managed side of the native renderer contract, run as a state machine: Initialize moves
 * UnInitialized to Initialized, Start moves it to Running, Stop returns it to Initialized and
 * UnInitialize returns it to UnInitialized. Every transition is checked under one lock, and any
 * call made from the wrong state logs an error and throws InvalidOperationException without
 * changing anything. While the renderer is Running, GetNextFrame passes the buffer allocated in
 * Start to the callback's QueryFrame and wraps the result in a Frame. Because that same lock
 * covers frame pulls, Start and Stop cannot replace or drop the buffer during a pull.
 */
using System;

namespace Cyvotra.Vpwp7.UI
{
    using ComBridge;

    /// <summary>
    /// C# class that implements IWPRenderer.
    /// </summary>
    class VideoRendererProxy : IWPRenderer, IVideoRendererProxy
    {
        /// <summary>
        /// Guards _streamState, _wpRendererCb and _frameBuffer; every method that reads or writes
        /// them takes this lock.
        /// </summary>
        object _streamStateLock = new object();
        StreamingStates _streamState;
        IWPRendererCb _wpRendererCb;
        /// <summary>
        /// Created in Start at maxBufferSize and set to null in Stop, so it is non-null only while
        /// Running.
        /// </summary>
        FrameBuffer _frameBuffer;

        void IWPRenderer.Initialize(IWPRendererCb wpRendererCb)
        {
            Logger.Log(LogLevel.Api, "enter");

            // Checked before the lock, so a null callback throws ArgumentNullException and leaves
            // the state untouched; the Assert records the failure first.
            if (wpRendererCb == null)
            {
                Logger.Assert(wpRendererCb != null, "wpRendererCb is null");
                throw new ArgumentNullException("wpRendererCb");
            }

            lock (_streamStateLock)
            {
                // Accepted only from UnInitialized, so a second Initialize without UnInitialize
                // throws instead of replacing the stored callback.
                if (_streamState == StreamingStates.UnInitialized)
                {
                    Logger.Assert(_wpRendererCb == null, "_wpRendererCb is not null!");
                    _wpRendererCb = wpRendererCb;
                    SetState(StreamingStates.Initialized);
                }
                else
                {
                    var errorMsg = string.Format("Invalid state change {0} -> {1}", _streamState, StreamingStates.Initialized);
                    Logger.Log(LogLevel.Error, errorMsg);
                    throw new InvalidOperationException(errorMsg);
                }
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        void IWPRenderer.UnInitialize()
        {
            Logger.Log(LogLevel.Api, "enter");

            lock (_streamStateLock)
            {
                // Rejected while Running, so Stop must come first and the buffer is released
                // before the callback is cleared.
                if (_streamState == StreamingStates.Initialized)
                {
                    Logger.Assert(_wpRendererCb != null, "_wpRendererCb is null!");
                    _wpRendererCb = null;
                    SetState(StreamingStates.UnInitialized);
                }
                else
                {
                    var errorMsg = string.Format("Invalid state change {0} -> {1}", _streamState, StreamingStates.UnInitialized);
                    Logger.Log(LogLevel.Error, errorMsg);
                    throw new InvalidOperationException(errorMsg);
                }
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        void IWPRenderer.Start(int maxBufferSize, int pollFreqHz)
        {
            Logger.Log(LogLevel.Api, "enter");

            lock (_streamStateLock)
            {
                if (_streamState == StreamingStates.Initialized)
                {
                    // A fresh buffer is allocated on every Start, so a stream that is stopped and
                    // restarted can use a different maximum frame size.
                    _frameBuffer = new FrameBuffer((UInt32)maxBufferSize);
                    SetState(StreamingStates.Running);
                }
                else
                {
                    var errorMsg = string.Format("Invalid state change {0} -> {1}", _streamState, StreamingStates.Running);
                    Logger.Log(LogLevel.Error, errorMsg);
                    throw new InvalidOperationException(errorMsg);
                }
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        void IWPRenderer.Stop()
        {
            Logger.Log(LogLevel.Api, "enter");

            lock (_streamStateLock)
            {
                // Stop returns to Initialized rather than UnInitialized, so Start can be called
                // again with the callback already stored.
                if (_streamState == StreamingStates.Running)
                {
                    _frameBuffer = null;
                    SetState(StreamingStates.Initialized);
                }
                else
                {
                    var errorMsg = string.Format("Invalid state change {0} -> {1}", _streamState, StreamingStates.Initialized);
                    Logger.Log(LogLevel.Error, errorMsg);
                    throw new InvalidOperationException(errorMsg);
                }
            }

            Logger.Log(LogLevel.Api, "exit");
        }

        /// <summary>
        /// Callers already hold _streamStateLock; taking it again here works because C# lock is
        /// reentrant on the same thread.
        /// </summary>
        private void SetState(StreamingStates state)
        {
            lock (_streamStateLock)
            {
                StreamingStates oldState = _streamState;
                _streamState = state;
                Logger.Log(LogLevel.Api, ":{0} -> {1}", oldState, _streamState);
            }
        }

        #region IVideoRendererProxy members
        /// <summary>
        /// Called by Frame to get the next frame.
        /// </summary>
        /// <param name="colorFormat">The destination buffer color format</param>
        /// <returns>Frame object containing the next frame or null</returns>
        public Frame GetNextFrame(ColorFormats colorFormat)
        {
            // The lock is held across QueryFrame, so Stop cannot null _frameBuffer while the
            // callback is filling it.
            lock (_streamStateLock)
            {
                if (_streamState == StreamingStates.Running)
                {
                    Logger.Assert(_frameBuffer != null, "_frameBuffer is null");
                    Logger.Assert(_wpRendererCb != null, "_wpRendererCb is null");

                    bool isFrameAvailable;
                    int orientation;
                    int timeStamp;
                    int actualSize;
                    int widthPixels;
                    int heightPixels;

                    _wpRendererCb.QueryFrame(
                        _frameBuffer.Pointer,
                        (int)_frameBuffer.Size,
                        out isFrameAvailable,
                        out orientation,
                        out timeStamp,
                        out actualSize,
                        out widthPixels,
                        out heightPixels);

                    // Both conditions are needed: for example, isFrameAvailable true with
                    // actualSize 0 returns null, the same result as when the renderer is not
                    // Running.
                    if (isFrameAvailable && actualSize > 0)
                    {
                        // The Frame receives the shared _frameBuffer itself, with actualSize as
                        // the number of valid bytes in it.
                        return new Frame(
                            widthPixels,
                            heightPixels,
                            colorFormat,
                            _frameBuffer,
                            (UInt32)actualSize,
                            orientation,
                            timeStamp);
                    }
                }
            }

            return null;
        }

        public void UpdateStats(RendererStats rendererStats)
        {
            lock (_streamStateLock)
            {
                if(_streamState == StreamingStates.Running)
                {
                    Logger.Assert(_wpRendererCb != null, "_wpRendererCb is null");
                }
            }
        }
        #endregion
    }
}
