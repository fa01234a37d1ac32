/*
 * Contract for one video feed: callers set ParticipantIdentity, drive it with Start, Stop and
 * SetVideoSource, and read VideoStatus, while VideoStatusChangedEvent announces changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Cyvotra.Services.Enums;

namespace Cyvotra.Services.Facades
{
    public interface IVideoFacade
    {
        VideoStatus VideoStatus { get; }

        void Start();

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop", Justification = "VB - Really?")]
        void Stop();
        void SetVideoSource();

        string ParticipantIdentity { get; set; }

        event EventHandler VideoStatusChangedEvent;
    }
}
