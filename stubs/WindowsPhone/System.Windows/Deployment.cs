// Stand-in for Silverlight's System.Windows.Deployment: gives the UI thread's dispatcher.
namespace System.Windows
{
    using System.Windows.Threading;

    public sealed class Deployment
    {
        private static readonly Deployment current = new Deployment();

        public static Deployment Current => current;

        public Dispatcher Dispatcher => Dispatcher.UI;
    }
}
