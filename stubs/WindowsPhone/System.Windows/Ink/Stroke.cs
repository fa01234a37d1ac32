// Stand-in for Silverlight's System.Windows.Ink: the project only names the namespace (its using lines), so this holds one
// plain type of it.
namespace System.Windows.Ink
{
    /// <summary>An ink stroke (unused by the app).</summary>
    public sealed class Stroke : DependencyObject
    {
    }
}
