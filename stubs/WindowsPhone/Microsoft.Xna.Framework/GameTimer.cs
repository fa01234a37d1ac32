// Stand-in for Microsoft.Xna.Framework.GameTimer: raises FrameAction, Update and Draw on the UI thread at its UpdateInterval.
namespace Microsoft.Xna.Framework
{
    using System;
    using System.Diagnostics;
    using System.Windows.Threading;

    /// <summary>
    /// A frame timer whose events come on the UI thread.
    /// </summary>
    public sealed class GameTimer
    {
        private readonly DispatcherTimer timer = new DispatcherTimer();
        private readonly Stopwatch clock = new Stopwatch();
        private TimeSpan lastFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="GameTimer"/> class, at 30 frames a second.
        /// </summary>
        public GameTimer()
        {
            this.UpdateInterval = TimeSpan.FromTicks(333333);
            this.timer.Tick += this.OnTick;
        }

        /// <summary>
        /// Raised on the UI thread once a frame, first.
        /// </summary>
        public event EventHandler<EventArgs> FrameAction;

        /// <summary>
        /// Raised on the UI thread once a frame, after FrameAction.
        /// </summary>
        public event EventHandler<GameTimerEventArgs> Update;

        /// <summary>
        /// Raised on the UI thread once a frame, after Update.
        /// </summary>
        public event EventHandler<GameTimerEventArgs> Draw;

        /// <summary>
        /// Gets or sets the time between frames.
        /// </summary>
        public TimeSpan UpdateInterval { get; set; }

        /// <summary>
        /// Starts the frames.
        /// </summary>
        public void Start()
        {
            this.clock.Restart();
            this.lastFrame = TimeSpan.Zero;
            this.timer.Interval = this.UpdateInterval;
            this.timer.Start();
        }

        /// <summary>
        /// Stops the frames.
        /// </summary>
        public void Stop()
        {
            this.timer.Stop();
            this.clock.Stop();
        }

        private void OnTick(object sender, EventArgs e)
        {
            TimeSpan now = this.clock.Elapsed;
            var times = new GameTimerEventArgs(now, now - this.lastFrame);
            this.lastFrame = now;

            var frameAction = this.FrameAction;
            if (frameAction != null)
            {
                frameAction(this, EventArgs.Empty);
            }

            var update = this.Update;
            if (update != null)
            {
                update(this, times);
            }

            var draw = this.Draw;
            if (draw != null)
            {
                draw(this, times);
            }
        }
    }
}
