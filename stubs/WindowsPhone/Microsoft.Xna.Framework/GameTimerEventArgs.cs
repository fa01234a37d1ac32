// Stand-in for Microsoft.Xna.Framework.GameTimerEventArgs: the times of a GameTimer frame.
namespace Microsoft.Xna.Framework
{
    using System;

    /// <summary>
    /// The times of a <see cref="GameTimer"/> frame.
    /// </summary>
    public class GameTimerEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GameTimerEventArgs"/> class.
        /// </summary>
        /// <param name="totalTime">The time since the timer started.</param>
        /// <param name="elapsedTime">The time since the last frame.</param>
        internal GameTimerEventArgs(TimeSpan totalTime, TimeSpan elapsedTime)
        {
            this.TotalTime = totalTime;
            this.ElapsedTime = elapsedTime;
        }

        /// <summary>
        /// Gets the time since the timer started.
        /// </summary>
        public TimeSpan TotalTime { get; private set; }

        /// <summary>
        /// Gets the time since the last frame.
        /// </summary>
        public TimeSpan ElapsedTime { get; private set; }
    }
}
