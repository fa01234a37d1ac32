/*
 * Contract for voicemail playback: start and stop report success as bool, and ProgressChanged
 * signals progress.
 */
using System;

namespace Cyvotra.Services
{
    public interface IVoicemailFacade
    {
        TimeSpan Duration { get; }

        bool StartPlayback();

        event EventHandler ProgressChanged;

        bool StopPlayback();
    }
}
