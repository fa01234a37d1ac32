// Stand-in for Silverlight's System.Windows.Threading.Dispatcher: the phone's one UI thread,
// which runs BeginInvoke actions and DispatcherTimer ticks in order.
namespace System.Windows.Threading
{
    using System.Collections.Concurrent;
    using System.Threading;

    public class Dispatcher
    {
        private static readonly Lazy<Dispatcher> ui = new Lazy<Dispatcher>(() => new Dispatcher());

        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private int pending;

        private Dispatcher()
        {
            // Unlike Silverlight, where the dispatcher belongs to the thread that runs the app's
            // UI, this stub starts its own background thread named UI, so CheckAccess is true only
            // inside the actions that thread runs.
            this.thread = new Thread(this.Run) { IsBackground = true, Name = "UI" };
            this.thread.Start();
        }

        /// <summary>Gets the one UI thread's dispatcher.</summary>
        internal static Dispatcher UI => ui.Value;

        /// <summary>Raised on the UI thread for an exception that an action did not handle.</summary>
        internal static event Action<Exception> UnhandledException;

        internal bool IsIdle => Volatile.Read(ref this.pending) == 0;

        public bool CheckAccess()
        {
            return Thread.CurrentThread == this.thread;
        }

        public DispatcherOperation BeginInvoke(Action a)
        {
            Interlocked.Increment(ref this.pending);
            this.queue.Add(a);
            return new DispatcherOperation();
        }

        public DispatcherOperation BeginInvoke(Delegate d, params object[] args)
        {
            return this.BeginInvoke(() => d.DynamicInvoke(args));
        }

        private void Run()
        {
            foreach (var action in this.queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    var handler = UnhandledException;
                    if (handler == null)
                    {
                        Console.Error.WriteLine("Unhandled exception on the UI thread: " + e);
                    }
                    else
                    {
                        handler(e is Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                    }
                }
                finally
                {
                    Interlocked.Decrement(ref this.pending);
                }
            }
        }
    }

    public class DispatcherOperation
    {
    }
}
