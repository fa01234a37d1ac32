// Stand-in for Silverlight's System.Windows.Media.VisualTreeHelper: walks the element tree (the children of panels,
// the content of content controls, the item trees of items controls).
namespace System.Windows.Media
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Walks the element tree.</summary>
    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            return Children(reference).Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return Children(reference)[childIndex];
        }

        private static List<DependencyObject> Children(DependencyObject reference)
        {
            var element = reference as UIElement;
            return element == null ? new List<DependencyObject>() : element.TreeChildren.OfType<UIElement>().Cast<DependencyObject>().ToList();
        }
    }
}
