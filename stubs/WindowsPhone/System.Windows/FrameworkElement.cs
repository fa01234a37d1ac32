// Stand-in for Silverlight's System.Windows.FrameworkElement: name, data context (inherited down the tree), resources,
// FindName over the XAML name scope, bindings, Loaded/Unloaded; layout is inert.
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Windows.Data;
    using System.Windows.Markup;

    /// <summary>An element with a name, a data context, resources and bindings.</summary>
    public abstract class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), new PropertyMetadata((object)null));

        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(FrameworkElement), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty TagProperty =
            DependencyProperty.Register("Tag", typeof(object), typeof(FrameworkElement), new PropertyMetadata((object)null));

        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), new PropertyMetadata(default(Thickness)));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));

        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));

        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(Style), typeof(FrameworkElement), new PropertyMetadata((object)null));

        private ResourceDictionary resources;

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        /// <summary>
        /// Nothing in the stub raises SizeChanged, since there is no layout pass. Silverlight
        /// raises it whenever layout changes the element's size.
        /// </summary>
        public event SizeChangedEventHandler SizeChanged;

        public string Name
        {
            get { return (string)this.GetValue(NameProperty); }
            set { this.SetValue(NameProperty, value); }
        }

        public object DataContext
        {
            get { return this.GetValue(DataContextProperty); }
            set { this.SetValue(DataContextProperty, value); }
        }

        public object Tag
        {
            get { return this.GetValue(TagProperty); }
            set { this.SetValue(TagProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)this.GetValue(MarginProperty); }
            set { this.SetValue(MarginProperty, value); }
        }

        public double Width
        {
            get { return (double)this.GetValue(WidthProperty); }
            set { this.SetValue(WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)this.GetValue(HeightProperty); }
            set { this.SetValue(HeightProperty, value); }
        }

        /// <summary>Gets the width: the set Width, else 0 (no layout).</summary>
        public double ActualWidth => double.IsNaN(this.Width) ? 0 : this.Width;

        /// <summary>Gets the height: the set Height, else 0 (no layout).</summary>
        public double ActualHeight => double.IsNaN(this.Height) ? 0 : this.Height;

        public HorizontalAlignment HorizontalAlignment
        {
            get { return (HorizontalAlignment)this.GetValue(HorizontalAlignmentProperty); }
            set { this.SetValue(HorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return (VerticalAlignment)this.GetValue(VerticalAlignmentProperty); }
            set { this.SetValue(VerticalAlignmentProperty, value); }
        }

        public Style Style
        {
            get { return (Style)this.GetValue(StyleProperty); }
            set { this.SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Language is a plain property here: it is null until set and is not inherited from the
        /// parent. In Silverlight it is a dependency property that inherits down the tree.
        /// </summary>
        public XmlLanguage Language { get; set; }

        public ResourceDictionary Resources
        {
            get { return this.resources ?? (this.resources = new ResourceDictionary()); }
            set { this.resources = value; }
        }

        /// <summary>Gets the element that holds this one.</summary>
        public DependencyObject Parent => this.TreeParent;

        /// <summary>Gets or sets the names that the XAML loaded into this element declares (its name scope).</summary>
        internal Dictionary<string, object> NameScope { get; set; }

        internal bool HasResources => this.resources != null;

        /// <summary>
        /// The lookup first walks up through the name scopes of this element and its ancestors. If
        /// that fails, it searches this element's descendants depth-first by their Name property,
        /// so a name set in code is also found. Silverlight searches only the XAML name scope.
        /// </summary>
        public object FindName(string name)
        {
            for (UIElement element = this; element != null; element = element.TreeParent)
            {
                var scope = (element as FrameworkElement)?.NameScope;
                if (scope != null && scope.TryGetValue(name, out var found))
                {
                    return found;
                }
            }

            return FindByName(this, name);
        }

        public BindingExpressionBase SetBinding(DependencyProperty dp, Binding binding)
        {
            var expression = new BindingExpression(this, dp, binding);
            this.SetBindingExpression(dp, expression);
            expression.Refresh();
            return expression;
        }

        public BindingExpression GetBindingExpression(DependencyProperty dp)
        {
            return this.GetBinding(dp);
        }

        public virtual void OnApplyTemplate()
        {
        }

        protected virtual Size MeasureOverride(Size availableSize)
        {
            return new Size(0, 0);
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        /// <summary>Raises Loaded on each element of the tree that is not yet loaded, parents first.</summary>
        internal static void LoadTree(UIElement root)
        {
            if (root == null)
            {
                return;
            }

            if (!root.IsInLoadedTree)
            {
                (root as Controls.Control)?.ApplyDefaultTemplate();
                root.IsInLoadedTree = true;
                var element = root as FrameworkElement;
                element?.Loaded?.Invoke(element, new RoutedEventArgs { OriginalSource = element });
            }

            foreach (var child in new List<object>(root.TreeChildren))
            {
                LoadTree(child as UIElement);
            }
        }

        /// <summary>Raises Unloaded on each loaded element of the tree.</summary>
        internal static void UnloadTree(UIElement root)
        {
            if (root == null || !root.IsInLoadedTree)
            {
                return;
            }

            root.IsInLoadedTree = false;
            var element = root as FrameworkElement;
            element?.Unloaded?.Invoke(element, new RoutedEventArgs { OriginalSource = element });
            foreach (var child in new List<object>(root.TreeChildren))
            {
                UnloadTree(child as UIElement);
            }
        }

        /// <summary>Puts a child into the tree under a parent: its inherited data context and bindings follow, and it loads if the parent is loaded.</summary>
        internal static void Attach(UIElement parent, object child)
        {
            var element = child as UIElement;
            if (element == null)
            {
                return;
            }

            element.TreeParent = parent;
            RefreshTree(element);
            if (parent != null && parent.IsInLoadedTree)
            {
                LoadTree(element);
            }
        }

        /// <summary>Takes a child out of the tree.</summary>
        internal static void Detach(UIElement parent, object child)
        {
            var element = child as UIElement;
            if (element == null || element.TreeParent != parent)
            {
                return;
            }

            element.TreeParent = null;
            UnloadTree(element);
            RefreshTree(element);
        }

        /// <summary>Re-reads the bindings of a tree whose inherited data context may have changed.</summary>
        internal static void RefreshTree(UIElement root)
        {
            if (root == null)
            {
                return;
            }

            foreach (var expression in root.Bindings)
            {
                expression.Refresh();
            }

            foreach (var child in new List<object>(root.TreeChildren))
            {
                var element = child as FrameworkElement;
                if (element != null && element.ReadLocalValue(DataContextProperty) == DependencyProperty.UnsetValue)
                {
                    RefreshTree(element);
                }
                else if (element != null)
                {
                    // Its own data context may be bound to ours.
                    element.GetBinding(DataContextProperty)?.Refresh();
                }
                else
                {
                    RefreshTree(child as UIElement);
                }
            }
        }

        internal override object GetDefaultValue(DependencyProperty dp)
        {
            if (dp == DataContextProperty)
            {
                return (this.TreeParent as FrameworkElement)?.DataContext;
            }

            return base.GetDefaultValue(dp);
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            if (dp == DataContextProperty)
            {
                foreach (var expression in this.Bindings)
                {
                    if (expression.TargetProperty != DataContextProperty)
                    {
                        expression.Refresh();
                    }
                }

                foreach (var child in new List<object>(this.TreeChildren))
                {
                    var element = child as FrameworkElement;
                    if (element == null || element.ReadLocalValue(DataContextProperty) == DependencyProperty.UnsetValue)
                    {
                        RefreshTree(child as UIElement);
                    }
                    else
                    {
                        element.GetBinding(DataContextProperty)?.Refresh();
                    }
                }
            }
        }

        private static object FindByName(UIElement root, string name)
        {
            foreach (var child in root.TreeChildren)
            {
                var element = child as UIElement;
                if (element == null)
                {
                    continue;
                }

                if (element is FrameworkElement framework && framework.Name == name)
                {
                    return element;
                }

                var found = FindByName(element, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }

    /// <summary>The delegate of SizeChanged.</summary>
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    /// <summary>The arguments of SizeChanged.</summary>
    public class SizeChangedEventArgs : RoutedEventArgs
    {
        internal SizeChangedEventArgs(Size previousSize, Size newSize)
        {
            this.PreviousSize = previousSize;
            this.NewSize = newSize;
        }

        public Size PreviousSize { get; }

        public Size NewSize { get; }
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch,
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch,
    }

    public enum TextWrapping
    {
        Wrap = 2,
        NoWrap = 1,
    }

    public enum TextAlignment
    {
        Center = 0,
        Left = 1,
        Right = 2,
        Justify = 3,
    }

    public enum TextTrimming
    {
        None,
        WordEllipsis,
    }

    /// <summary>A style: inert here, its setters are kept but not applied.</summary>
    [ContentProperty("Setters")]
    public sealed class Style : DependencyObject
    {
        public Style()
        {
        }

        public Style(Type targetType)
        {
            this.TargetType = targetType;
        }

        public Type TargetType { get; set; }

        public SetterBaseCollection Setters { get; } = new SetterBaseCollection();
    }

    /// <summary>The setters of a style.</summary>
    public sealed class SetterBaseCollection : List<Setter>
    {
    }

    /// <summary>A style's setter.</summary>
    public sealed class Setter : DependencyObject
    {
        /// <summary>
        /// Property is typed object and is never checked or used here, whereas Silverlight's
        /// Setter.Property is a DependencyProperty.
        /// </summary>
        public object Property { get; set; }

        public object Value { get; set; }
    }
}
