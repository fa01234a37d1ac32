/*
 * Switches proximity power management through Utility's native factory, which Initialize must
 * create first.
 */
using SkyLibInterop;

namespace ComSkyLib
{
    public class ProximityPowerManagement
    {
        public static bool Enable( bool bEnable )
        {
                return Utility.cyvotraFactory.ProximityPowerManagementEnable(bEnable);
        }
    }
}
