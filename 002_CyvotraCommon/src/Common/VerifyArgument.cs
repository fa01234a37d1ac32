namespace Cyvotra.Common
{
    using System;

    /// <summary>
    /// Checks of the arguments a method is given.
    /// </summary>
    public static class VerifyArgument
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="argument"/> is null.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <param name="name">The argument's name.</param>
        public static void IsNotNull(object argument, string name = null)
        {
            // Without a name, the exception reports "argument".
            if (argument == null)
            {
                throw new ArgumentNullException(name ?? "argument");
            }
        }

        /// <summary>
        /// Throws when <paramref name="argument"/> is null or empty.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <param name="name">The argument's name.</param>
        public static void IsNotNullOrEmpty(string argument, string name = null)
        {
            // Null gives ArgumentNullException, empty gives ArgumentException; a string of only
            // spaces passes.
            IsNotNull(argument, name);
            if (argument.Length == 0)
            {
                throw new ArgumentException("The string must not be empty.", name ?? "argument");
            }
        }

        /// <summary>
        /// Throws <see cref="ArgumentException"/> when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition the argument must meet.</param>
        /// <param name="message">The message.</param>
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                // No parameter name is given, so the message alone must identify the argument.
                throw new ArgumentException(message ?? "The argument is not valid.");
            }
        }
    }
}
