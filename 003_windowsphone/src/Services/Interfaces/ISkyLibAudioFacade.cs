namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Provides acces to the audio operations of the SkyLib.
    /// </summary>
    public interface ISkyLibAudioFacade
    {
        /// <summary>
        /// Plays the sound.
        /// </summary>
        /// <param name="soundID">The sound ID.</param>
        /// <param name="dataFile">The data file.</param>
        /// <param name="playInLoop">if set to <c>true</c> [play in loop].</param>
        /// <param name="useCallOutDevice">if set to <c>true</c> [use call out device].</param>
        void PlayStartFromFile(uint soundID, string dataFile, bool playInLoop, bool useCallOutDevice);

        /// <summary>
        /// Plays the stop.
        /// </summary>
        /// <param name="soundID">The sound ID.</param>
        void PlayStop(uint soundID);
    }
}
