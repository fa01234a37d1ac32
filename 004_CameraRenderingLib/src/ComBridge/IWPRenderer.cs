namespace Cyvotra.Vpwp7.ComBridge
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// WP implementation of the IWPRenderer.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("9F1F83DB-FC96-487e-8DAF-9BEA175D12D8")]
    public interface IWPRenderer
    {
        /// <summary>
        /// Initializes the Renderer. 
        /// </summary>
        /// <param name="wpRendererCb">
        ///  Asynchronous callback interface 
        /// </param>
        void Initialize(
            [In] IWPRendererCb wpRendererCb);

        /// <summary>
        /// Called before termination and after the last Release call for cleanup.
        /// </summary>
        void UnInitialize();

        /// <summary>
        /// Called to start or resume rendering
        /// </summary>
        /// 
        /// <param name="maxBufferSize">Largest frame size to expect</param>
        /// <param name="pollFrequHz">How often to ask Cyvotra for getting more frames</param>
        void Start(
           [In] Int32 maxBufferSize,
           [In] Int32 pollFrequHz);

        /// <summary>
        /// Called to stop/pause rendering. Start may be called again to resume rendering
        /// with a new buffer allocation.
        /// </summary>
        void Stop();
    }
}
