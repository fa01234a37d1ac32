// Stand-in for Microsoft.Phone.Controls' Pivot and PivotItem: a selector of items with headers; selecting an item
// raises SelectionChanged and LoadingPivotItem/LoadedPivotItem (the first one when the pivot loads).
namespace Microsoft.Phone.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>A pivot: one item shows at a time.</summary>
    public class Pivot : Selector
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Pivot), new PropertyMetadata((object)null));

        public Pivot()
        {
            this.Loaded += (s, e) =>
            {
                if (this.SelectedIndex < 0 && this.ShownItems.Count > 0)
                {
                    this.SelectedIndex = 0;
                }
                else if (this.SelectedItem is PivotItem item)
                {
                    this.RaiseItemEvents(item);
                }
            };
        }

        public event EventHandler<PivotItemEventArgs> LoadingPivotItem;

        public event EventHandler<PivotItemEventArgs> LoadedPivotItem;

        public event EventHandler<PivotItemEventArgs> UnloadingPivotItem;

        public event EventHandler<PivotItemEventArgs> UnloadedPivotItem;

        public object Title
        {
            get { return this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// IsLocked is only stored, and nothing in this stub reads it, so the selection still moves
        /// between items; the phone's Pivot keeps the current item while it is locked.
        /// </summary>
        public bool IsLocked { get; set; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            foreach (var removed in e.RemovedItems)
            {
                if (removed is PivotItem old)
                {
                    this.UnloadingPivotItem?.Invoke(this, new PivotItemEventArgs(old));
                    this.UnloadedPivotItem?.Invoke(this, new PivotItemEventArgs(old));
                }
            }

            base.OnSelectionChanged(e);
            if (this.SelectedItem is PivotItem item && this.IsInLoadedTree)
            {
                this.RaiseItemEvents(item);
            }
        }

        protected virtual void OnLoadingPivotItem(PivotItem item)
        {
            this.LoadingPivotItem?.Invoke(this, new PivotItemEventArgs(item));
        }

        protected virtual void OnLoadedPivotItem(PivotItem item)
        {
            this.LoadedPivotItem?.Invoke(this, new PivotItemEventArgs(item));
        }

        /// <summary>
        /// LoadingPivotItem and LoadedPivotItem are raised back to back, with no animation between
        /// them; the phone's Pivot raises LoadedPivotItem only once the item has moved into view.
        /// </summary>
        private void RaiseItemEvents(PivotItem item)
        {
            this.OnLoadingPivotItem(item);
            this.OnLoadedPivotItem(item);
        }
    }

    /// <summary>An item of a pivot, with its header.</summary>
    public class PivotItem : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(PivotItem), new PropertyMetadata((object)null));

        public object Header
        {
            get { return this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
    }

    /// <summary>The arguments of the pivot item events.</summary>
    public class PivotItemEventArgs : EventArgs
    {
        public PivotItemEventArgs()
        {
        }

        public PivotItemEventArgs(PivotItem item)
        {
            this.Item = item;
        }

        public PivotItem Item { get; }
    }
}
