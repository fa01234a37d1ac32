/*
 * Holds a single process-wide instance that, once initialized, calls XNA's
 * FrameworkDispatcher.Update on every frame of a GameTimer. This keeps XNA framework services
 * updated inside a Silverlight app; nothing ever stops the timer.
 */
namespace Cyvotra.Controls
{
    using Microsoft.Xna.Framework;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", 
        Justification = "The singleton lives as long as the app")]
    internal sealed class SilverlightXnaDriver
    {
        private static readonly SilverlightXnaDriver instance;

        private GameTimer frameworkDispatcherTimer;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1409:RemoveUnnecessaryCode", 
            Justification = "Need static constructor to ensure thread-safety of the singleton")]
        static SilverlightXnaDriver()
        {
            instance = new SilverlightXnaDriver();
        }

        private SilverlightXnaDriver()
        {
        }

        internal static SilverlightXnaDriver Instance
        {
            get
            {
                return instance;
            }
        }

        internal void Initialize()
        {
            // After the first call, Initialize does nothing, so only one timer and one frame
            // handler are ever created.
            if (this.frameworkDispatcherTimer == null)
            {
                this.frameworkDispatcherTimer = new GameTimer();
                this.frameworkDispatcherTimer.FrameAction += (sender, e) => { FrameworkDispatcher.Update(); };
                this.frameworkDispatcherTimer.Start();
            }
        }
    }
}
