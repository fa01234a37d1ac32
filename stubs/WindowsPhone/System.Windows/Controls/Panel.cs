// Stand-in for Silverlight's panels: Panel with its children, Grid (rows, columns and the attached Row/Column), StackPanel,
// Canvas and Border; layout is inert.
namespace System.Windows.Controls
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Markup;
    using System.Windows.Media;

    /// <summary>An element that holds child elements.</summary>
    [ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(Panel), new PropertyMetadata((object)null));

        protected Panel()
        {
            this.Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }

        public Brush Background
        {
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        internal override IEnumerable<object> TreeChildren => this.Children;
    }

    /// <summary>The children of a panel; adding or removing one puts it into or takes it out of the tree.</summary>
    public sealed class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            FrameworkElement.Attach(this.owner, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            FrameworkElement.Detach(this.owner, item);
        }

        protected override void SetItem(int index, UIElement item)
        {
            var old = this[index];
            base.SetItem(index, item);
            FrameworkElement.Detach(this.owner, old);
            FrameworkElement.Attach(this.owner, item);
        }

        protected override void ClearItems()
        {
            var old = new List<UIElement>(this);
            base.ClearItems();
            foreach (var item in old)
            {
                FrameworkElement.Detach(this.owner, item);
            }
        }
    }

    /// <summary>A panel of rows and columns.</summary>
    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), new PropertyMetadata(0));

        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), new PropertyMetadata(0));

        public static readonly DependencyProperty RowSpanProperty =
            DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        public static readonly DependencyProperty ColumnSpanProperty =
            DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        /// <summary>
        /// Rows and columns are only kept here: nothing measures or arranges the children, whereas
        /// Silverlight's Grid places each child in the cell that its Row, Column and span values
        /// name.
        /// </summary>
        public Collection<RowDefinition> RowDefinitions { get; } = new Collection<RowDefinition>();

        public Collection<ColumnDefinition> ColumnDefinitions { get; } = new Collection<ColumnDefinition>();

        public static int GetRow(FrameworkElement element)
        {
            return (int)element.GetValue(RowProperty);
        }

        public static void SetRow(FrameworkElement element, int value)
        {
            element.SetValue(RowProperty, value);
        }

        public static int GetColumn(FrameworkElement element)
        {
            return (int)element.GetValue(ColumnProperty);
        }

        public static void SetColumn(FrameworkElement element, int value)
        {
            element.SetValue(ColumnProperty, value);
        }

        public static int GetRowSpan(FrameworkElement element)
        {
            return (int)element.GetValue(RowSpanProperty);
        }

        public static void SetRowSpan(FrameworkElement element, int value)
        {
            element.SetValue(RowSpanProperty, value);
        }

        public static int GetColumnSpan(FrameworkElement element)
        {
            return (int)element.GetValue(ColumnSpanProperty);
        }

        public static void SetColumnSpan(FrameworkElement element, int value)
        {
            element.SetValue(ColumnSpanProperty, value);
        }
    }

    /// <summary>A grid row.</summary>
    public sealed class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    /// <summary>A grid column.</summary>
    public sealed class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    /// <summary>A panel that stacks its children.</summary>
    public class StackPanel : Panel
    {
        /// <summary>
        /// Orientation is a plain property here, not backed by a dependency property as
        /// StackPanel.OrientationProperty is in Silverlight; its default, Vertical, is the same.
        /// </summary>
        public Orientation Orientation { get; set; }
    }

    /// <summary>A frame around one child.</summary>
    [ContentProperty("Child")]
    public sealed class Border : FrameworkElement
    {
        private UIElement child;

        public UIElement Child
        {
            get
            {
                return this.child;
            }

            set
            {
                Detach(this, this.child);
                this.child = value;
                Attach(this, value);
            }
        }

        /// <summary>
        /// These five are plain properties in this stub, while Silverlight backs each of them with
        /// a dependency property, such as Border.BackgroundProperty.
        /// </summary>
        public Brush Background { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        public CornerRadius CornerRadius { get; set; }

        public Thickness Padding { get; set; }

        internal override IEnumerable<object> TreeChildren
        {
            get
            {
                if (this.child != null)
                {
                    yield return this.child;
                }
            }
        }
    }

    /// <summary>Which way elements are stacked.</summary>
    public enum Orientation
    {
        Vertical,
        Horizontal,
    }
}
