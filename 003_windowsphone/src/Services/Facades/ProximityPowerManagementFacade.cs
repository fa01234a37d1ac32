/*
 * Switches SkyLib's proximity power management on or off through its static Enable call, passing
 * true to enable and false to disable.
 */
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Facades
{
    public class ProximityPowerManagementFacade : IProximityPowerManagementFacade
    {
        public void Enable()
        {
            ComSkyLib.ProximityPowerManagement.Enable(true);
        }

        public void Disable()
        {
            ComSkyLib.ProximityPowerManagement.Enable(false);
        }
    }
}
