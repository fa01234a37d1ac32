// Stand-in for Microsoft.Xna.Framework.Media.MediaPlayer: inert (the phone's music player, which plays nothing).
namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// The phone's music player.
    /// </summary>
    public static class MediaPlayer
    {
        /// <summary>
        /// Pauses the music (there is none).
        /// </summary>
        public static void Pause()
        {
        }
    }
}
