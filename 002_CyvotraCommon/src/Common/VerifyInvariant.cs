namespace Cyvotra.Common
{
    using System;

    /// <summary>
    /// Checks of an object's state.
    /// </summary>
    public static class VerifyInvariant
    {
        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="message">The message.</param>
        public static void IsTrue(bool condition, string message = null)
        {
            // InvalidOperationException marks a bad object state, unlike VerifyArgument, which
            // throws ArgumentException for bad arguments.
            if (!condition)
            {
                throw new InvalidOperationException(message ?? "The invariant does not hold.");
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when <paramref name="condition"/> is true.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="message">The message.</param>
        public static void IsFalse(bool condition, string message = null)
        {
            // A null message falls through to IsTrue's default text.
            IsTrue(!condition, message);
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when <paramref name="value"/> is null.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="message">The message.</param>
        public static void IsNotNull(object value, string message = null)
        {
            // Throws InvalidOperationException, not ArgumentNullException, since the null value is
            // state, not an argument.
            IsTrue(value != null, message ?? "The value must not be null.");
        }
    }
}
