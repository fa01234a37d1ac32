// Stand-in for Silverlight's items controls: ItemsControl (Items, ItemsSource followed through INotifyCollectionChanged,
// ItemTemplate built once per item), Selector (SelectedIndex/SelectedItem, SelectionChanged), ListBox, ListBoxItem.
namespace System.Windows.Controls
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;

    /// <summary>A control that shows a list of items, one element tree per item.</summary>
    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ItemsControl), new PropertyMetadata((object)null));

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(ItemsControl), new PropertyMetadata((object)null));

        private readonly List<UIElement> containers = new List<UIElement>();
        private INotifyCollectionChanged followed;

        public ItemsControl()
        {
            this.Items = new ItemCollection(this.Rebuild);
        }

        public ItemCollection Items { get; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ItemTemplateProperty); }
            set { this.SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>Gets the items shown: the ItemsSource's, else Items.</summary>
        internal virtual IList<object> ShownItems
        {
            get
            {
                var list = new List<object>();
                var source = this.ItemsSource;
                if (source != null)
                {
                    foreach (var item in source)
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    list.AddRange(this.Items);
                }

                return list;
            }
        }

        /// <summary>Gets the element trees of the items, in order.</summary>
        internal IList<UIElement> Containers => this.containers;

        internal override IEnumerable<object> TreeChildren => this.containers.ToArray();

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            return new ContentPresenter();
        }

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element is ContentPresenter presenter)
            {
                presenter.Content = item;
                presenter.ContentTemplate = this.ItemTemplate;
            }
            else if (element is ContentControl control && element != item)
            {
                control.Content = item;
                control.ContentTemplate = this.ItemTemplate;
            }

            if (element is FrameworkElement framework && element != item)
            {
                framework.DataContext = item;
            }
        }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
        }

        internal virtual void OnItemsRebuilt()
        {
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == ItemsSourceProperty)
            {
                if (this.followed != null)
                {
                    this.followed.CollectionChanged -= this.OnSourceCollectionChanged;
                }

                this.followed = newValue as INotifyCollectionChanged;
                if (this.followed != null)
                {
                    this.followed.CollectionChanged += this.OnSourceCollectionChanged;
                }

                this.Rebuild();
            }
            else if (dp == ItemTemplateProperty)
            {
                this.Rebuild();
            }
        }

        /// <summary>Builds the element tree of each item anew.</summary>
        internal void Rebuild()
        {
            // Every change to Items, ItemsSource, ItemTemplate or the followed collection throws
            // away and rebuilds every container. Silverlight updates only the affected containers,
            // so per-container state such as ListBoxItem.IsSelected here lasts only until the next
            // change.
            var items = this.ShownItems;
            foreach (var old in this.containers)
            {
                Detach(this, old);
            }

            this.containers.Clear();
            foreach (var item in items)
            {
                UIElement container;
                if (this.IsItemItsOwnContainerOverride(item))
                {
                    container = (UIElement)item;
                }
                else
                {
                    var created = this.GetContainerForItemOverride();
                    this.PrepareContainerForItemOverride(created, item);
                    container = created as UIElement;
                }

                if (container != null)
                {
                    this.containers.Add(container);
                    Attach(this, container);
                }
            }

            this.OnItemsRebuilt();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var dispatcher = Threading.Dispatcher.UI;
            if (dispatcher.CheckAccess())
            {
                this.OnItemsChanged(e);
                this.Rebuild();
            }
            else
            {
                dispatcher.BeginInvoke(() =>
                {
                    this.OnItemsChanged(e);
                    this.Rebuild();
                });
            }
        }
    }

    /// <summary>The items of an items control.</summary>
    public sealed class ItemCollection : Collection<object>
    {
        private readonly Action changed;

        internal ItemCollection(Action changed)
        {
            this.changed = changed;
        }

        /// <summary>
        /// Silverlight throws InvalidOperationException when Items is changed while ItemsSource is
        /// in use. Here the change is accepted and triggers a rebuild, but ShownItems ignores Items
        /// as long as ItemsSource is set.
        /// </summary>
        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            this.changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.changed();
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            this.changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.changed();
        }
    }

    /// <summary>A list the user picks from.</summary>
    public class ListBox : Selector
    {
        /// <summary>
        /// No selection change ever adds to or removes from this list here. Silverlight fills
        /// SelectedItems according to the ListBox's SelectionMode, which this stub lacks.
        /// </summary>
        public IList SelectedItems { get; } = new List<object>();

        /// <summary>
        /// Empty body: nothing scrolls here, unlike Silverlight, which brings the item's container
        /// into view.
        /// </summary>
        public void ScrollIntoView(object item)
        {
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListBoxItem;
        }
    }

    /// <summary>The container of one list box item.</summary>
    public class ListBoxItem : ContentControl
    {
        /// <summary>
        /// A plain property that Selector writes after each selection change. Unlike Silverlight,
        /// setting it doesn't select the item in its list box and raises no SelectionChanged.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>The delegate of SelectionChanged.</summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    /// <summary>The arguments of SelectionChanged: the items no longer and newly picked.</summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            this.RemovedItems = removedItems;
            this.AddedItems = addedItems;
        }

        public IList AddedItems { get; }

        public IList RemovedItems { get; }
    }
}

namespace System.Windows.Controls.Primitives
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    /// <summary>An items control with one picked item.</summary>
    public abstract class Selector : ItemsControl
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Selector), new PropertyMetadata(-1));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(Selector), new PropertyMetadata((object)null));

        private bool syncing;

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get { return (int)this.GetValue(SelectedIndexProperty); }
            set { this.SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (this.syncing || (dp != SelectedIndexProperty && dp != SelectedItemProperty))
            {
                return;
            }

            var items = this.ShownItems;
            object oldItem;
            object newItem;
            this.syncing = true;
            try
            {
                if (dp == SelectedIndexProperty)
                {
                    int index = (int)newValue;
                    oldItem = this.SelectedItem;
                    newItem = index >= 0 && index < items.Count ? items[index] : null;
                    this.SelectedItem = newItem;
                }
                else
                {
                    oldItem = oldValue;
                    newItem = newValue;
                    this.SelectedIndex = newValue == null ? -1 : items.IndexOf(newValue);
                }
            }
            finally
            {
                this.syncing = false;
            }

            foreach (var container in this.Containers)
            {
                if (container is ListBoxItem listBoxItem)
                {
                    listBoxItem.IsSelected = Equals(listBoxItem.DataContext, newItem) || Equals(listBoxItem, newItem);
                }
            }

            this.OnSelectionChanged(new SelectionChangedEventArgs(
                oldItem == null ? new List<object>() : new List<object> { oldItem },
                newItem == null ? new List<object>() : new List<object> { newItem }));
        }

        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            e.OriginalSource = this;
            this.SelectionChanged?.Invoke(this, e);
        }

        internal override void OnItemsRebuilt()
        {
            base.OnItemsRebuilt();
            var selected = this.SelectedItem;
            if (selected != null && !this.ShownItems.Contains(selected))
            {
                this.SelectedItem = null;
            }
        }
    }
}
