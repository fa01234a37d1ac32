/*
 * Exposes a platform DispatcherTimer through the IDispatcherTimer interface. Each interface member
 * is implemented explicitly and forwards to the inherited member, so Tick, Interval, Start, Stop
 * and IsEnabled behave as they do on DispatcherTimer.
 */
using System;
using System.Windows.Threading;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public class DispatcherTimerFacade : DispatcherTimer, IDispatcherTimer
    {
        event EventHandler IDispatcherTimer.Tick
        {
            add { Tick += value; }
            remove { Tick -= value; }
        }

        TimeSpan IDispatcherTimer.Interval
        {
            get { return Interval; }
            set { Interval = value; }
        }

        void IDispatcherTimer.Start()
        {
            Start();
        }

        void IDispatcherTimer.Stop()
        {
            Stop();
        }

        bool IDispatcherTimer.IsEnabled
        {
            get { return IsEnabled; }
        }
    }
}
