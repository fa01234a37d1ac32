// Part of the phone's host (stand-in): prints what the phone shows as text: the page class, its named elements with
// text, content, visibility, checked state and list items, the application bar, the last visual state, and the
// DataContext's public values. Runs on the UI thread.
namespace PhoneHost
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using WindowsPhone;

    /// <summary>
    /// Print walks the current page's named descendants and describes only those that IsShown
    /// accepts, meaning the element and every ancestor up to the page are Visible. FindByText
    /// applies the same visibility test and returns the first shown element whose text matches,
    /// ignoring case. Describe lists an items control's children through ItemText. Values keeps
    /// only public, non-indexed properties of plain types, and skips any property whose getter
    /// throws or returns null.
    /// </summary>
    internal static class ScreenPrinter
    {
        public static string Print()
        {
            var text = new StringBuilder();
            var page = PhoneStandIn.CurrentPage;
            if (page == null)
            {
                return "(no page)\n";
            }

            text.AppendLine("== " + page.GetType().Name + " ==");
            foreach (var element in PhoneStandIn.Descendants(page).OfType<FrameworkElement>().Where(e => !string.IsNullOrEmpty(e.Name)))
            {
                if (IsShown(element, page))
                {
                    text.AppendLine(Describe(element));
                }
            }

            var bar = page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                var items = PhoneStandIn.AppBarItems().Select(i => i.Text + (i.IsEnabled ? string.Empty : " (disabled)"));
                text.AppendLine("appbar: " + string.Join(" | ", items));
            }

            // The far video that a video page's renderer draws under its elements.
            var renderer = (page as Cyvotra.Controls.VideoPhoneApplicationPage)?.Renderer;
            if (renderer != null)
            {
                var stats = renderer.Statistics;
                text.AppendLine("video: " + renderer.State + " " + stats.displayWidth + "x" + stats.displayHeight + " at " + stats.receivedFps.ToString("0", System.Globalization.CultureInfo.InvariantCulture) + " fps");
            }

            if (PhoneStandIn.LastVisualState != null)
            {
                text.AppendLine("state: " + PhoneStandIn.LastVisualState);
            }

            string values = page.DataContext == null ? string.Empty : Values(page.DataContext);
            if (values.Length > 0)
            {
                text.AppendLine("data: " + values);
            }

            return text.ToString();
        }

        public static UIElement FindByText(string shownText)
        {
            var page = PhoneStandIn.CurrentPage;
            return page == null ? null : PhoneStandIn.Descendants(page).Where(e => IsShown(e, page))
                .FirstOrDefault(e => string.Equals(PhoneStandIn.TextOf(e), shownText, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsShown(UIElement element, UIElement page)
        {
            for (var e = element as FrameworkElement; e != null && e != page; e = e.Parent as FrameworkElement)
            {
                if (e.Visibility != Visibility.Visible)
                {
                    return false;
                }
            }

            return true;
        }

        private static string Describe(FrameworkElement element)
        {
            var line = new StringBuilder("[" + element.Name + "] " + element.GetType().Name);
            string shown = PhoneStandIn.TextOf(element);
            if (!string.IsNullOrEmpty(shown))
            {
                line.Append(" \"" + shown + "\"");
            }

            if (element is Control control && !control.IsEnabled)
            {
                line.Append(" (disabled)");
            }

            bool? isChecked = (element as ToggleButton)?.IsChecked ?? (element as ToggleSwitch)?.IsChecked;
            if (isChecked == true)
            {
                line.Append(" (checked)");
            }

            if (element is Selector selector && selector.SelectedIndex >= 0)
            {
                line.Append(" selected " + selector.SelectedIndex);
            }

            if ((element is ItemsControl && !(element is Pivot)) || element is LongListSelector || element is MultiselectList)
            {
                int index = 0;
                foreach (var item in PhoneStandIn.ChildrenOf(element))
                {
                    line.Append("\n    " + index++ + ": " + ItemText(item));
                }
            }

            if (element is StackPanel panel)
            {
                // Text that code puts in a panel without naming it (the attributions' text blocks).
                int index = 0;
                foreach (var child in panel.Children.OfType<TextBlock>().Where(t => string.IsNullOrEmpty(t.Name) && !string.IsNullOrEmpty(t.Text)))
                {
                    line.Append("\n    " + index++ + ": " + child.Text.Trim());
                }
            }

            return line.ToString();
        }

        private static string ItemText(object item)
        {
            var own = item is ContentControl container && !(container.Content is string || container.Content is Enum) ? null : PhoneStandIn.TextOf(item);
            var texts = (item as UIElement) == null
                ? new[] { item?.ToString() }
                : new[] { own }.Concat(PhoneStandIn.Descendants((UIElement)item).Where(e => IsShown(e, (UIElement)item)).Select(PhoneStandIn.TextOf));
            return string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t)));
        }

        private static string Values(object context)
        {
            var values = context.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType))
                .Select(p =>
                {
                    object value;
                    try
                    {
                        value = p.GetValue(context);
                    }
                    catch (TargetInvocationException)
                    {
                        return null;
                    }

                    return value == null ? null : p.Name + "=" + value;
                })
                .Where(v => v != null);
            return string.Join("; ", values);
        }

        private static bool IsPlain(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Visibility);
        }
    }
}
