namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Enable and Disable come as a pair; the facade takes no arguments.
    /// </summary>
    public interface IProximityPowerManagementFacade
    {
        /// <summary>
        /// Allows you to turn on the sensor if it isn't in use.
        /// </summary>
        void Enable();

        void Disable();
    }
}
