// Stand-in for Silverlight's System.Windows.VisualStateManager: GoToState records the state (the host prints the last one),
// undoes the group's previous state and applies the state's storyboard at once; VisualStateGroup and VisualState; the template attributes.
namespace System.Windows
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    /// <summary>Moves controls between their visual states.</summary>
    public class VisualStateManager : DependencyObject
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<FrameworkElement, List<VisualStateGroup>> Groups =
            new System.Runtime.CompilerServices.ConditionalWeakTable<FrameworkElement, List<VisualStateGroup>>();

        /// <summary>Gets the name of the last state a control went to.</summary>
        internal static string LastState { get; private set; }

        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            LastState = stateName;
            foreach (var root in new UIElement[] { control, control.TemplateRoot })
            {
                if (root == null)
                {
                    continue;
                }

                foreach (VisualStateGroup group in GetVisualStateGroups(root as FrameworkElement) ?? new List<VisualStateGroup>())
                {
                    foreach (var state in group.States)
                    {
                        if (state.Name == stateName)
                        {
                            if (group.CurrentState != state)
                            {
                                group.CurrentState?.Storyboard?.Stop();
                            }

                            group.CurrentState = state;
                            state.Storyboard?.Begin();
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            if (obj == null)
            {
                return null;
            }

            return Groups.GetValue(obj, _ => new List<VisualStateGroup>());
        }
    }

    /// <summary>A group of mutually exclusive visual states.</summary>
    [ContentProperty("States")]
    public sealed class VisualStateGroup : DependencyObject
    {
        public string Name { get; set; }

        public VisualState CurrentState { get; internal set; }

        public Collection<VisualState> States { get; } = new Collection<VisualState>();
    }

    /// <summary>A visual state: its name and storyboard.</summary>
    [ContentProperty("Storyboard")]
    public sealed class VisualState : DependencyObject
    {
        public string Name { get; set; }

        public Storyboard Storyboard { get; set; }
    }

    /// <summary>Names a part that a control's template holds.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }

        public Type Type { get; set; }
    }

    /// <summary>Names a visual state of a control.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplateVisualStateAttribute : Attribute
    {
        public string Name { get; set; }

        public string GroupName { get; set; }
    }
}
