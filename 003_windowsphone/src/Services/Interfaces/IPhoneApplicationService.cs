/*
 * Wraps the phone shell's user idle detection mode so that it can be read and changed through an
 * interface.
 */
namespace Cyvotra.Services.Interfaces
{
    public interface IPhoneApplicationService
    {
        #region session idle time props

        Microsoft.Phone.Shell.IdleDetectionMode UserIdleDetectionMode { get; set; }

        #endregion session idle time props
    }
}
