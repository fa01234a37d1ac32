// Stand-in for Silverlight's System.Windows.DependencyObject and DependencyProperty: a value store with defaults,
// PropertyChangedCallback and the bindings set on it.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Data;
    using System.Windows.Threading;

    /// <summary>Called when a dependency property's value changes.</summary>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    /// <summary>An object with a store of dependency property values.</summary>
    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        private Dictionary<DependencyProperty, BindingExpression> bindings;

        /// <summary>Gets the UI thread's dispatcher.</summary>
        public Dispatcher Dispatcher => Dispatcher.UI;

        public bool CheckAccess()
        {
            return this.Dispatcher.CheckAccess();
        }

        /// <summary>
        /// Values are read and written from any thread here, under a lock on the store, unlike
        /// Silverlight, which throws UnauthorizedAccessException when a DependencyObject is used
        /// off the UI thread.
        /// </summary>
        public object GetValue(DependencyProperty dp)
        {
            object value;
            lock (this.values)
            {
                if (this.values.TryGetValue(dp, out value))
                {
                    return value;
                }
            }

            return this.GetDefaultValue(dp);
        }

        public object ReadLocalValue(DependencyProperty dp)
        {
            object value;
            lock (this.values)
            {
                // For a bound property this returns the value the binding last wrote, not the
                // BindingExpression that Silverlight's ReadLocalValue returns. As a result,
                // FrameworkElement.RefreshTree treats a bound DataContext as locally set.
                return this.values.TryGetValue(dp, out value) ? value : DependencyProperty.UnsetValue;
            }
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            this.SetValueCore(dp, value, false);
        }

        public void ClearValue(DependencyProperty dp)
        {
            object old = this.GetValue(dp);
            lock (this.values)
            {
                this.values.Remove(dp);
            }

            if (this.bindings != null)
            {
                this.bindings.Remove(dp);
            }

            this.Changed(dp, old, this.GetValue(dp), false);
        }

        /// <summary>Gets the binding on a property, or null.</summary>
        internal BindingExpression GetBinding(DependencyProperty dp)
        {
            BindingExpression expression = null;
            if (this.bindings != null)
            {
                this.bindings.TryGetValue(dp, out expression);
            }

            return expression;
        }

        /// <summary>Gets every binding set on this object.</summary>
        internal IEnumerable<BindingExpression> Bindings =>
            this.bindings == null ? (IEnumerable<BindingExpression>)Array.Empty<BindingExpression>() : new List<BindingExpression>(this.bindings.Values);

        internal void SetBindingExpression(DependencyProperty dp, BindingExpression expression)
        {
            if (this.bindings == null)
            {
                this.bindings = new Dictionary<DependencyProperty, BindingExpression>();
            }

            this.bindings[dp] = expression;
        }

        /// <summary>Sets a value; fromBinding is true when a binding writes it (then it is not written back).</summary>
        internal void SetValueCore(DependencyProperty dp, object value, bool fromBinding)
        {
            // A value of the wrong type is converted where possible: strings go through
            // XamlLoader.TryConvert, and enums and IConvertible values go through Enum.ToObject or
            // Convert.ChangeType. Anything else is stored as given, where Silverlight's SetValue
            // throws ArgumentException. Null for a non-nullable value type becomes that type's
            // default, so SetValue(WidthProperty, null) stores 0.
            value = DependencyProperty.Coerce(dp.PropertyType, value);
            object old = this.GetValue(dp);
            lock (this.values)
            {
                this.values[dp] = value;
            }

            if (!fromBinding && this.bindings != null && this.bindings.TryGetValue(dp, out var expression) && !expression.WritesBack)
            {
                // A one-way binding is replaced by a local value, as in Silverlight.
                this.bindings.Remove(dp);
            }

            this.Changed(dp, old, value, fromBinding);
        }

        internal virtual object GetDefaultValue(DependencyProperty dp)
        {
            return dp.GetDefault(this.GetType());
        }

        /// <summary>Raised after a property's value changed (for derived stand-in classes).</summary>
        internal virtual void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
        }

        private void Changed(DependencyProperty dp, object old, object value, bool fromBinding)
        {
            if (Equals(old, value))
            {
                return;
            }

            var args = new DependencyPropertyChangedEventArgs(dp, old, value);
            this.OnPropertyChangedInternal(dp, old, value);
            dp.Metadata(this.GetType())?.PropertyChangedCallback?.Invoke(this, args);
            if (!fromBinding && this.bindings != null && this.bindings.TryGetValue(dp, out var expression) && expression.WritesBackAtOnce)
            {
                expression.UpdateSource();
            }
        }
    }

    /// <summary>Identifies a dependency property.</summary>
    public class DependencyProperty
    {
        /// <summary>The value that says no local value is set.</summary>
        public static readonly object UnsetValue = new object();

        private static readonly List<DependencyProperty> all = new List<DependencyProperty>();
        private readonly Dictionary<Type, PropertyMetadata> overrides = new Dictionary<Type, PropertyMetadata>();

        private DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata metadata, bool attached)
        {
            this.Name = name;
            this.PropertyType = propertyType;
            this.OwnerType = ownerType;
            this.DefaultMetadata = metadata ?? new PropertyMetadata((object)null);
            this.IsAttached = attached;
        }

        internal string Name { get; }

        internal Type PropertyType { get; }

        internal Type OwnerType { get; }

        internal PropertyMetadata DefaultMetadata { get; }

        internal bool IsAttached { get; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return Add(new DependencyProperty(name, propertyType, ownerType, typeMetadata, false));
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Add(new DependencyProperty(name, propertyType, ownerType, defaultMetadata, true));
        }

        public override string ToString()
        {
            return this.OwnerType.Name + "." + this.Name;
        }

        /// <summary>Finds the property named on a type or its bases (its static field NameProperty, or a registered one).</summary>
        internal static DependencyProperty Find(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && field.FieldType == typeof(DependencyProperty))
                {
                    RuntimeHelpersRun(t);
                    return (DependencyProperty)field.GetValue(null);
                }
            }

            lock (all)
            {
                return all.Find(p => p.Name == name && p.OwnerType.IsAssignableFrom(type));
            }
        }

        internal static object Coerce(Type type, object value)
        {
            if (value == null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
            {
                return Activator.CreateInstance(type);
            }

            if (value == null || type.IsInstanceOfType(value) || value == UnsetValue)
            {
                return value;
            }

            if (value is string text)
            {
                object converted;
                if (Markup.XamlLoader.TryConvert(text, type, out converted))
                {
                    return converted;
                }
            }

            try
            {
                var target = Nullable.GetUnderlyingType(type) ?? type;
                if (target.IsEnum)
                {
                    return Enum.ToObject(target, value);
                }

                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    return Convert.ChangeType(value, target, Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        internal PropertyMetadata Metadata(Type forType)
        {
            lock (this.overrides)
            {
                for (var t = forType; t != null; t = t.BaseType)
                {
                    if (this.overrides.TryGetValue(t, out var metadata))
                    {
                        return metadata;
                    }
                }
            }

            return this.DefaultMetadata;
        }

        internal object GetDefault(Type forType)
        {
            var value = this.Metadata(forType).DefaultValue;
            if (value == null && this.PropertyType.IsValueType && Nullable.GetUnderlyingType(this.PropertyType) == null)
            {
                value = Activator.CreateInstance(this.PropertyType);
            }

            return value;
        }

        private static DependencyProperty Add(DependencyProperty property)
        {
            lock (all)
            {
                all.Add(property);
            }

            return property;
        }

        private static void RuntimeHelpersRun(Type t)
        {
            Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
        }
    }

    /// <summary>The default value and change callback of a dependency property.</summary>
    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            this.DefaultValue = defaultValue;
        }

        public PropertyMetadata(PropertyChangedCallback propertyChangedCallback)
        {
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            this.DefaultValue = defaultValue;
            this.PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; }

        public PropertyChangedCallback PropertyChangedCallback { get; }
    }

    /// <summary>Says which dependency property changed, from what to what.</summary>
    public struct DependencyPropertyChangedEventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty property, object oldValue, object newValue)
        {
            this.Property = property;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public DependencyProperty Property { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    /// <summary>The delegate of FrameworkElement's DataContextChanged and similar events.</summary>
    public delegate void DependencyPropertyChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e);
}
