namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Whether the engine is connected to the network.
    /// </summary>
    public enum NetworkStatus
    {
        /// <summary>Not connected.</summary>
        Disconnected = 0,

        /// <summary>Connected.</summary>
        Connected = 1
    }
}
