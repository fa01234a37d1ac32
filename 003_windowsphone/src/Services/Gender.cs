/*
 * Profile gender; Unknown is 0, so an unset value reads as Unknown.
 */
namespace Cyvotra.Services
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
