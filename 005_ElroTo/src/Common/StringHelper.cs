/*
 * Reports whether every given string is null or empty; with no strings at all, All returns true.
 */
using System.Linq;

#pragma warning disable 1591
namespace Cyvotra.Common
{
    public static class StringHelper
    {
        public static bool IsAllNullOrEmpty(params string[] value)
        {
            VerifyArgument.IsNotNull(value);
            return value.All(x => string.IsNullOrEmpty(x));
        }
    }
}
