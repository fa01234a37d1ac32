// Stand-in for Silverlight's System.Windows.Data: Binding, BindingMode, BindingExpression (one-way from
// INotifyPropertyChanged, two-way back to the source), IValueConverter and PropertyPath.
namespace System.Windows.Data
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;

    /// <summary>Which way a binding copies values.</summary>
    public enum BindingMode
    {
        OneWay = 1,
        OneTime = 2,
        TwoWay = 3,
    }

    /// <summary>When a two-way binding writes back.</summary>
    public enum UpdateSourceTrigger
    {
        Default = 0,
        PropertyChanged = 1,
        Explicit = 3,
    }

    /// <summary>Converts a bound value on its way to and from the target.</summary>
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>A binding's description: path, source, mode, converter.</summary>
    public class Binding
    {
        public Binding()
        {
        }

        public Binding(string path)
        {
            this.Path = new PropertyPath(path);
        }

        public PropertyPath Path { get; set; }

        public BindingMode Mode { get; set; } = BindingMode.OneWay;

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public CultureInfo ConverterCulture { get; set; }

        public object Source { get; set; }

        public string ElementName { get; set; }

        public object FallbackValue { get; set; }

        public object TargetNullValue { get; set; }

        public string StringFormat { get; set; }

        public UpdateSourceTrigger UpdateSourceTrigger { get; set; }

        /// <summary>
        /// ValidatesOnExceptions and NotifyOnValidationError are stored but never read in this
        /// stub. An exception thrown by the converter or the source setter in UpdateSource
        /// therefore reaches the caller, unlike Silverlight, which turns it into a validation error
        /// when ValidatesOnExceptions is true.
        /// </summary>
        public bool ValidatesOnExceptions { get; set; }

        public bool NotifyOnValidationError { get; set; }
    }

    /// <summary>The base of binding expressions.</summary>
    public abstract class BindingExpressionBase
    {
    }

    /// <summary>A binding at work on one target property.</summary>
    public class BindingExpression : BindingExpressionBase
    {
        private readonly List<Action> unsubscribe = new List<Action>();
        private object leaf;
        private PropertyInfo leafProperty;
        private bool updating;

        internal BindingExpression(DependencyObject target, DependencyProperty targetProperty, Binding binding)
        {
            this.Target = target;
            this.TargetProperty = targetProperty;
            this.ParentBinding = binding;
        }

        /// <summary>Gets the object that the path starts from.</summary>
        public object DataItem { get; private set; }

        public Binding ParentBinding { get; }

        internal DependencyObject Target { get; }

        internal DependencyProperty TargetProperty { get; }

        internal bool WritesBack => this.ParentBinding.Mode == BindingMode.TwoWay;

        /// <summary>
        /// Default counts as writing back on every change for every property here, so a two-way
        /// TextBox.Text binding updates its source on each keystroke, whereas Silverlight's
        /// TextBox.Text updates its source by default only when the box loses focus.
        /// </summary>
        internal bool WritesBackAtOnce => this.WritesBack && this.ParentBinding.UpdateSourceTrigger != UpdateSourceTrigger.Explicit;

        /// <summary>Writes the target's value back to the source property.</summary>
        public void UpdateSource()
        {
            if (this.updating || this.leaf == null || this.leafProperty == null || !this.leafProperty.CanWrite)
            {
                return;
            }

            object value = this.Target.GetValue(this.TargetProperty);
            var binding = this.ParentBinding;
            if (binding.Converter != null)
            {
                value = binding.Converter.ConvertBack(value, this.leafProperty.PropertyType, binding.ConverterParameter, binding.ConverterCulture ?? CultureInfo.CurrentCulture);
            }

            value = DependencyProperty.Coerce(this.leafProperty.PropertyType, value);
            this.updating = true;
            try
            {
                this.leafProperty.SetValue(this.leaf, value);
            }
            finally
            {
                this.updating = false;
            }
        }

        /// <summary>Finds the source again, subscribes along the path and copies the value to the target.</summary>
        internal void Refresh()
        {
            if (this.updating)
            {
                return;
            }

            foreach (var action in this.unsubscribe)
            {
                action();
            }

            this.unsubscribe.Clear();
            this.leaf = null;
            this.leafProperty = null;
            var binding = this.ParentBinding;
            object source = this.FindSource();
            this.DataItem = source;
            object value = source;
            bool resolved = source != null;
            string path = binding.Path?.Path ?? string.Empty;
            if (resolved && path.Length > 0 && path != ".")
            {
                var parts = path.Split('.');
                for (int i = 0; i < parts.Length; i++)
                {
                    var name = parts[i].Trim('(', ')');
                    this.Subscribe(value, name);
                    var property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    if (property == null)
                    {
                        resolved = false;
                        break;
                    }

                    if (i == parts.Length - 1)
                    {
                        this.leaf = value;
                        this.leafProperty = property;
                    }

                    value = property.GetValue(value);
                    if (value == null && i < parts.Length - 1)
                    {
                        resolved = false;
                        break;
                    }
                }
            }

            if (!resolved)
            {
                value = binding.FallbackValue ?? this.TargetProperty.GetDefault(this.Target.GetType());
            }
            else
            {
                if (binding.Converter != null)
                {
                    value = binding.Converter.Convert(value, this.TargetProperty.PropertyType, binding.ConverterParameter, binding.ConverterCulture ?? CultureInfo.CurrentCulture);
                }
                else if (value != null && binding.StringFormat != null)
                {
                    value = string.Format(CultureInfo.CurrentCulture, binding.StringFormat.Contains("{") ? binding.StringFormat : "{0:" + binding.StringFormat + "}", value);
                }

                if (value == null && binding.TargetNullValue != null)
                {
                    value = binding.TargetNullValue;
                }
            }

            if (value != null && this.TargetProperty.PropertyType == typeof(string) && !(value is string))
            {
                value = value.ToString();
            }

            this.updating = true;
            try
            {
                this.Target.SetValueCore(this.TargetProperty, value, true);
            }
            finally
            {
                this.updating = false;
            }
        }

        private object FindSource()
        {
            var binding = this.ParentBinding;
            if (binding.Source != null)
            {
                return binding.Source;
            }

            var element = this.Target as FrameworkElement;
            if (element == null)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(binding.ElementName))
            {
                var named = element.FindName(binding.ElementName);
                if (named is FrameworkElement found)
                {
                    // Follow the named element's properties as they change.
                    this.Subscribe(found, null);
                }

                return named;
            }

            if (this.TargetProperty == FrameworkElement.DataContextProperty)
            {
                return (element.TreeParent as FrameworkElement)?.DataContext;
            }

            return element.DataContext;
        }

        /// <summary>
        /// Only INotifyPropertyChanged items are followed. A DependencyObject on the path, or one
        /// found by ElementName, gets no subscription, so changes to its dependency properties
        /// reach the target only when the tree calls Refresh. Silverlight, by contrast, tracks
        /// those changes.
        /// </summary>
        private void Subscribe(object item, string name)
        {
            if (item is INotifyPropertyChanged notifying && name != null)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    {
                        this.OnSourceChanged();
                    }
                };
                notifying.PropertyChanged += handler;
                this.unsubscribe.Add(() => notifying.PropertyChanged -= handler);
            }
            else if (item is DependencyObject && name == null)
            {
                // Named elements: re-read when the binding is refreshed by the tree.
            }
        }

        private void OnSourceChanged()
        {
            if (this.ParentBinding.Mode == BindingMode.OneTime || this.updating)
            {
                return;
            }

            var dispatcher = Threading.Dispatcher.UI;
            if (dispatcher.CheckAccess())
            {
                this.Refresh();
            }
            else
            {
                dispatcher.BeginInvoke(this.Refresh);
            }
        }
    }
}

namespace System.Windows
{
    /// <summary>A property path of a binding or an animation.</summary>
    public sealed class PropertyPath
    {
        public PropertyPath(string path)
        {
            this.Path = path;
        }

        public string Path { get; }
    }
}
