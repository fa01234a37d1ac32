namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Provides synchronization with dispose of object.
    /// </summary>
    public interface IWaitableDisposable : ISynchronizedDisposable
    {
        /// <summary>
        /// Mark this instance as waiting before dispose, does not proceed with disposal while this mark is set.
        /// </summary>
        IWaitableDisposableEnabler MarkWaiting();
    }
}
