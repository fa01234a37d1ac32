/*
 * Plays a sound file once or in a loop under a numeric sound id. The returned IDisposable is the
 * handle for that playback.
 */
using System;

namespace Cyvotra.Services.Interfaces
{
    public interface ISoundPlaybackService
    {
        IDisposable PlaySoundFromFile(uint soundID, string fileName);

        IDisposable PlaySoundFromFileInLoop(uint soundID, string fileName);
    }
}
