namespace Cyvotra.Common
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Walks the visual tree.
    /// </summary>
    public static class VisualTreeWalker
    {
        /// <summary>
        /// Gets the direct visual children of an element that are framework elements.
        /// </summary>
        /// <param name="parent">The element.</param>
        /// <returns>Its children, in order (empty for null).</returns>
        public static List<FrameworkElement> GetVisualChildren(DependencyObject parent)
        {
            var children = new List<FrameworkElement>();
            if (parent == null)
            {
                return children;
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                // Children that are not FrameworkElements are left out. Their descendants are
                // therefore never reached by FindVisualChild either.
                var child = VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                if (child != null)
                {
                    children.Add(child);
                }
            }

            return children;
        }

        /// <summary>
        /// Finds the first element with the given name below an element, depth first.
        /// </summary>
        /// <param name="parent">The element to search below.</param>
        /// <param name="name">The element's name.</param>
        /// <returns>The element, or null.</returns>
        public static FrameworkElement FindVisualChild(DependencyObject parent, string name)
        {
            // Depth first: a match deep inside an earlier child wins over a later sibling with the
            // same name. Returns null for a null parent or when nothing matches.
            foreach (var child in GetVisualChildren(parent))
            {
                if (child.Name == name)
                {
                    return child;
                }

                var found = FindVisualChild(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
