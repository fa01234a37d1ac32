/*
 * Controls SkyLib's lifecycle: start and stop, suspend and resume, and entering and leaving
 * background mode. IsInBackgroundMode reports the background state.
 */
using System.Diagnostics.CodeAnalysis;

namespace Cyvotra.Services.Interfaces
{
    public interface ISkyLibStarterService
    {
        void StartSkyLib();

        void StopSkyLib();

        void GotoBackgroundMode();

        void ResumeBackgroundMode();

        void Suspend();

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resume", Justification = "Not a C# reserved word")]
        void Resume();

        bool IsInBackgroundMode { get; }
    }
}
