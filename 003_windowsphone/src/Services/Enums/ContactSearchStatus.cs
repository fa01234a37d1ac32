/*
 * Search lifecycle numbered from 1, so the zero default names no member.
 */
namespace Cyvotra.Services.Enums
{
    public enum ContactSearchStatus
    {
        Construction = 1,
        Pending = 2,
        Extendable = 3,
        Finished = 4,
        Failed = 5
    }
}
