/*
 * Abstracts a dispatcher timer: Start and Stop run it, IsEnabled reports whether it runs, and Tick
 * fires at each Interval.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Cyvotra.Services.Interfaces
{
    public interface IDispatcherTimer
    {
        event EventHandler Tick;

        TimeSpan Interval { get; set; }

        bool IsEnabled { get; }

        void Start();

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop", Justification = "Must match the DispatcherTimer.Stop")]
        void Stop();
    }
}
