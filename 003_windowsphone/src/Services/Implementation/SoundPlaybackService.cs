/*
 * Plays sound files through the audio facade, once or looped, always with the call-out device flag
 * set. It hands back a disposable that stops that sound id; if starting throws, no disposable is
 * returned.
 */
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;
using System;
using Microsoft.Phone.Reactive;

namespace Cyvotra.Services.Implementation
{
    public class SkyLibSoundPlaybackService : ISoundPlaybackService
    {
        readonly ISkyLibAudioFacade skylibAudioFacade;

        public SkyLibSoundPlaybackService(ISkyLibAudioFacade skylibAudioFacade)
        {
            VerifyArgument.IsNotNull(skylibAudioFacade, "skylibAudioFacade");

            this.skylibAudioFacade = skylibAudioFacade;
        }

        #region ISoundPlaybackService Members

        public IDisposable PlaySoundFromFile(uint soundID, string fileName)
        {
            skylibAudioFacade.PlayStartFromFile(soundID, fileName, false, true);
            // The stop is keyed only by soundID, not by this particular start call.
            return Disposable.Create(() => skylibAudioFacade.PlayStop(soundID));
        }

        public IDisposable PlaySoundFromFileInLoop(uint soundID, string fileName)
        {
            skylibAudioFacade.PlayStartFromFile(soundID, fileName, true, true);
            return Disposable.Create(() => skylibAudioFacade.PlayStop(soundID));
        }
        #endregion
    }
}
