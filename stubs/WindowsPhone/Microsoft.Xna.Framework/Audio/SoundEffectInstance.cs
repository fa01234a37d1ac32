// Stand-in for Microsoft.Xna.Framework.Audio.SoundEffectInstance: plays nothing but keeps its State.
namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A player of a sound.
    /// </summary>
    public sealed class SoundEffectInstance
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SoundEffectInstance"/> class, stopped, at full volume.
        /// </summary>
        internal SoundEffectInstance()
        {
            this.State = SoundState.Stopped;
            this.Volume = 1.0f;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sound repeats.
        /// </summary>
        public bool IsLooped { get; set; }

        /// <summary>
        /// Gets or sets the volume, 0 to 1.
        /// </summary>
        public float Volume { get; set; }

        /// <summary>
        /// Gets whether the sound plays.
        /// </summary>
        public SoundState State { get; private set; }

        /// <summary>
        /// Plays the sound.
        /// </summary>
        public void Play()
        {
            this.State = SoundState.Playing;
        }

        /// <summary>
        /// Stops the sound.
        /// </summary>
        public void Stop()
        {
            this.State = SoundState.Stopped;
        }
    }
}
