// Stand-in for Microsoft.Xna.Framework.Audio.SoundEffect: inert (a sound that plays nothing).
namespace Microsoft.Xna.Framework.Audio
{
    using System;
    using System.IO;

    /// <summary>
    /// A sound loaded from a wave file.
    /// </summary>
    public sealed class SoundEffect
    {
        private SoundEffect()
        {
        }

        /// <summary>
        /// Loads a sound (the bytes are not read).
        /// </summary>
        /// <param name="stream">The wave file's bytes.</param>
        /// <returns>The sound.</returns>
        public static SoundEffect FromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            return new SoundEffect();
        }

        /// <summary>
        /// Creates a player of the sound.
        /// </summary>
        /// <returns>A stopped player.</returns>
        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance();
        }
    }
}
