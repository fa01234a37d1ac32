using System;
using System.Text;

namespace Cyvotra.Common
{
    /// <summary>
    /// Makes dummy data for the emulator stubs.
    /// </summary>
    public static class DummyUtils
    {
        /// <summary>
        /// Makes a string of random letters; the same arguments give the same string.
        /// </summary>
        /// <param name="length">Length of the string.</param>
        /// <param name="lowerCase">True for lower-case letters, false for a capital first letter and lower-case rest.</param>
        /// <param name="seed">Seed of the random letters.</param>
        /// <returns>The string.</returns>
        public static string RandomString(int length, bool lowerCase, int seed)
        {
            // Mixing the length into the seed gives different strings for one seed at different
            // lengths. seed * 7919 wraps on overflow in an unchecked context.
            var random = new Random(seed * 7919 + length);
            var builder = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                // Next(0, 26) excludes 26, so only 'a' to 'z' come out.
                char c = (char)('a' + random.Next(0, 26));
                builder.Append(!lowerCase && i == 0 ? char.ToUpperInvariant(c) : c);
            }

            return builder.ToString();
        }
    }
}
