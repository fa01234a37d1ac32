// Stand-in for the phone toolkit's controls (Microsoft.Phone.Controls): ToggleSwitch, MultiselectList, LongListSelector,
// PerformanceProgressBar.
namespace Microsoft.Phone.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>An on/off switch with a header.</summary>
    public class ToggleSwitch : ContentControl
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleSwitch), new PropertyMetadata(false));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(ToggleSwitch), new PropertyMetadata((object)null));

        public event EventHandler<RoutedEventArgs> Checked;

        public event EventHandler<RoutedEventArgs> Unchecked;

        public event EventHandler<RoutedEventArgs> Click;

        public bool? IsChecked
        {
            get { return (bool?)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }

        public object Header
        {
            get { return this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        /// <summary>Flips the switch as a tap does.</summary>
        internal void Toggle()
        {
            if (!this.IsEnabled)
            {
                return;
            }

            this.IsChecked = this.IsChecked != true;
            this.Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            // A null IsChecked raises Unchecked here. The toolkit ToggleSwitch raises its
            // Indeterminate event for null instead, and this stub has no such event.
            if (dp == IsCheckedProperty)
            {
                ((bool?)newValue == true ? this.Checked : this.Unchecked)?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }

    /// <summary>A list whose items can be picked when selection is enabled.</summary>
    public class MultiselectList : ItemsControl
    {
        public event SelectionChangedEventHandler SelectionChanged;

        public event DependencyPropertyChangedEventHandler IsSelectionEnabledChanged;

        public IList SelectedItems { get; } = new List<object>();

        public bool IsSelectionEnabled
        {
            get
            {
                return this.isSelectionEnabled;
            }

            set
            {
                if (this.isSelectionEnabled == value)
                {
                    return;
                }

                this.isSelectionEnabled = value;
                if (!value)
                {
                    this.SelectedItems.Clear();
                }

                // The event args carry a null property here. In the toolkit, IsSelectionEnabled is
                // a dependency property, and its change args name that property.
                this.IsSelectionEnabledChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(null, !value, value));
            }
        }

        private bool isSelectionEnabled;

        /// <summary>Picks or unpicks an item (the host's select).</summary>
        internal void Toggle(object item)
        {
            this.IsSelectionEnabled = true;
            bool picked = this.SelectedItems.Contains(item);
            if (picked)
            {
                this.SelectedItems.Remove(item);
            }
            else
            {
                this.SelectedItems.Add(item);
            }

            this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(picked ? new List<object> { item } : new List<object>(), picked ? new List<object>() : new List<object> { item }));
        }
    }

    /// <summary>A long list, flat or in groups (the groups' items are shown in order).</summary>
    public class LongListSelector : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(LongListSelector), new PropertyMetadata((object)null));

        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get { return this.GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        public bool IsFlatList { get; set; }

        /// <summary>
        /// Groups are flattened into their items with no header entries between them. In grouped
        /// mode, the toolkit list lays out each group's header before that group's items.
        /// </summary>
        internal override IList<object> ShownItems
        {
            get
            {
                var items = base.ShownItems;
                if (this.IsFlatList)
                {
                    return items;
                }

                var flat = new List<object>();
                foreach (var item in items)
                {
                    if (item is IEnumerable group && !(item is string))
                    {
                        foreach (var inner in group)
                        {
                            flat.Add(inner);
                        }
                    }
                    else
                    {
                        flat.Add(item);
                    }
                }

                return flat;
            }
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == SelectedItemProperty)
            {
                this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(
                    oldValue == null ? new List<object>() : new List<object> { oldValue },
                    newValue == null ? new List<object>() : new List<object> { newValue }));
            }
        }
    }

    /// <summary>A progress bar drawn off the UI thread.</summary>
    public class PerformanceProgressBar : ProgressBar
    {
    }
}
