namespace Cyvotra.Common
{
    /// <summary>
    /// Guards the disposal of an object: it lets it be disposed once.
    /// </summary>
    public interface IDisposeGuard
    {
        /// <summary>
        /// Gets a value indicating whether the object may be disposed now; true only the first time it is asked.
        /// </summary>
        bool CanDispose { get; }

        /// <summary>
        /// Throws an <see cref="System.ObjectDisposedException"/> if the object has been disposed.
        /// </summary>
        void ThrowIfDisposed();
    }
}
