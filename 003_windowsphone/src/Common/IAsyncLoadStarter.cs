namespace Cyvotra.Common
{
    /// <summary>
    /// A service that loads its data in the background once it is told to start.
    /// </summary>
    public interface IAsyncLoadStarter
    {
        /// <summary>
        /// Starts loading in the background; returns at once.
        /// </summary>
        void StartAsyncLoad();
    }
}
