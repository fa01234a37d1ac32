// Stand-in for Silverlight's System.Windows.Media.Animation: Storyboard.Begin sets each animation's end value at once
// and raises Completed (no animation runs), Stop puts the values from before back; the XAML's animation and key frame types.
namespace System.Windows.Media.Animation
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Windows.Markup;

    /// <summary>A timeline: its target and Completed.</summary>
    public abstract class Timeline : DependencyObject
    {
        public event EventHandler Completed;

        public Duration Duration { get; set; }

        internal string TargetName { get; set; }

        internal PropertyPath TargetProperty { get; set; }

        internal DependencyObject Target { get; set; }

        /// <summary>Gets the value the animation ends on, or UnsetValue.</summary>
        internal virtual object EndValue => DependencyProperty.UnsetValue;

        internal void RaiseCompleted()
        {
            this.Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A group of animations run together.</summary>
    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        /// <summary>Puts back, newest first, the values that Begin replaced.</summary>
        private readonly List<Action> undo = new List<Action>();

        public Collection<Timeline> Children { get; } = new Collection<Timeline>();

        /// <summary>Gets or sets the XAML names the storyboard's targets are found among.</summary>
        internal Dictionary<string, object> Names { get; set; }

        public static void SetTargetName(Timeline element, string name)
        {
            element.TargetName = name;
        }

        public static string GetTargetName(Timeline element)
        {
            return element.TargetName;
        }

        public static void SetTargetProperty(Timeline element, PropertyPath path)
        {
            element.TargetProperty = path;
        }

        public static PropertyPath GetTargetProperty(Timeline element)
        {
            return element.TargetProperty;
        }

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.Target = target;
        }

        /// <summary>Sets each animation's end value on its target, then raises Completed.</summary>
        public void Begin()
        {
            foreach (var child in this.Children)
            {
                this.Apply(child);
                child.RaiseCompleted();
            }

            this.RaiseCompleted();
        }

        /// <summary>Puts the values from before Begin back, as the platform drops a stopped storyboard's values.</summary>
        public void Stop()
        {
            for (int i = this.undo.Count - 1; i >= 0; i--)
            {
                this.undo[i]();
            }

            this.undo.Clear();
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        private void Apply(Timeline child)
        {
            var value = child.EndValue;
            if (value == DependencyProperty.UnsetValue || child.TargetProperty?.Path == null)
            {
                return;
            }

            object target = child.Target ?? this.Target;
            var name = child.TargetName ?? this.TargetName;
            if (target == null && name != null && this.Names != null)
            {
                this.Names.TryGetValue(name, out target);
            }

            var path = child.TargetProperty.Path.Trim('(', ')');
            path = path.Substring(path.LastIndexOf('.') + 1);
            if (target is DependencyObject element)
            {
                var dp = DependencyProperty.Find(element.GetType(), path);
                if (dp != null)
                {
                    var local = element.ReadLocalValue(dp);
                    this.undo.Add(() =>
                    {
                        if (local == DependencyProperty.UnsetValue)
                        {
                            element.ClearValue(dp);
                        }
                        else
                        {
                            element.SetValue(dp, local);
                        }
                    });
                    element.SetValue(dp, value);
                    return;
                }

                var property = element.GetType().GetProperty(path, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.CanWrite)
                {
                    var old = property.GetValue(element);
                    this.undo.Add(() => property.SetValue(element, old));
                    property.SetValue(element, DependencyProperty.Coerce(property.PropertyType, value));
                }
            }
        }
    }

    /// <summary>Animates a double.</summary>
    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }

        public double? To { get; set; }

        public double? By { get; set; }

        internal override object EndValue => this.To.HasValue ? (object)this.To.Value : DependencyProperty.UnsetValue;
    }

    /// <summary>Animates any value by key frames.</summary>
    [ContentProperty("KeyFrames")]
    public sealed class ObjectAnimationUsingKeyFrames : Timeline
    {
        public Collection<ObjectKeyFrame> KeyFrames { get; } = new Collection<ObjectKeyFrame>();

        internal override object EndValue => this.KeyFrames.Count == 0 ? DependencyProperty.UnsetValue : this.KeyFrames[this.KeyFrames.Count - 1].Value;
    }

    /// <summary>A key frame of any value.</summary>
    public abstract class ObjectKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }

        public object Value { get; set; }
    }

    /// <summary>A key frame that jumps to its value.</summary>
    public sealed class DiscreteObjectKeyFrame : ObjectKeyFrame
    {
    }

    /// <summary>The time of a key frame.</summary>
    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }

        public static KeyTime FromTimeSpan(TimeSpan timeSpan)
        {
            return new KeyTime { TimeSpan = timeSpan };
        }
    }
}
