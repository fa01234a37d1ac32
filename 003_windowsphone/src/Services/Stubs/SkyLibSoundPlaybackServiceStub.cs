/*
 * Accepts sound playback requests without playing anything: each method only writes trace entry
 * and exit through DebugHelper and returns an empty disposable, so disposing it to stop playback
 * does nothing.
 */
using System;
using Cyvotra.Common;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Stubs
{
    public class SkyLibSoundPlaybackServiceStub : ISoundPlaybackService
    {
        public IDisposable PlaySoundFromFile(uint soundID, string fileName)
        {
            DebugHelper.TraceEnter();
            DebugHelper.TraceExit();

            return Microsoft.Phone.Reactive.Disposable.Empty;
        }

        public IDisposable PlaySoundFromFileInLoop(uint soundID, string fileName)
        {
            DebugHelper.TraceEnter();
            DebugHelper.TraceExit();

            return Microsoft.Phone.Reactive.Disposable.Empty;
        }
    }
}
