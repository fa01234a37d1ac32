// Stand-in for Silverlight's System.Windows.Threading.DispatcherTimer: ticks run on the UI thread.
namespace System.Windows.Threading
{
    using System.Threading;

    public class DispatcherTimer
    {
        private Timer timer;
        private int generation;

        public event EventHandler Tick;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled => this.timer != null;

        public void Start()
        {
            this.Stop();
            var period = this.Interval < TimeSpan.FromMilliseconds(1) ? TimeSpan.FromMilliseconds(1) : this.Interval;
            int current = Interlocked.Increment(ref this.generation);
            this.timer = new Timer(_ => Dispatcher.UI.BeginInvoke(() =>
            {
                if (current == Volatile.Read(ref this.generation) && this.Tick != null)
                {
                    this.Tick(this, EventArgs.Empty);
                }
            }), null, period, period);
        }

        public void Stop()
        {
            Interlocked.Increment(ref this.generation);
            var old = Interlocked.Exchange(ref this.timer, null);
            old?.Dispose();
        }
    }
}
