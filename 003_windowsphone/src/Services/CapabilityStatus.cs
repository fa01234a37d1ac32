/*
 * On/off flag for a capability; Disabled is 0 and therefore the default.
 */
namespace Cyvotra.Services
{
    public enum CapabilityStatus
    {
        Disabled = 0,
        Enabled = 1
    }
}
