namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Provides method for unmarking IWaitableDispose object 
    /// (we do not allow client of interface to set this mark to false).
    /// </summary>
    public interface IWaitableDisposableEnabler
    {
        /// <summary>
        /// Unmark/mark as not waiting for dispose, so waiting can proceed with dispose
        /// of owner of this interface instance.
        /// </summary>
        void UnmarkWaiting();
    }
}
