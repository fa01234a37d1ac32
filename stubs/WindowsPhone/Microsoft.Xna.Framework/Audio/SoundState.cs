// Stand-in for Microsoft.Xna.Framework.Audio.SoundState: whether a sound plays.
namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// Whether a sound plays.
    /// </summary>
    public enum SoundState
    {
        /// <summary>The sound plays.</summary>
        Playing = 0,

        /// <summary>The sound is stopped.</summary>
        Stopped = 2,
    }
}
