namespace Cyvotra.Controls
{
    using System.Windows.Controls;
    using Microsoft.Phone.Controls;

    /// <summary>
    /// A pivot that can be locked on its selected item (while the keyboard is open the user must not
    /// swipe to another pivot item).
    /// </summary>
    public class CollapsiblePivot : Pivot
    {
        private bool isRestoringSelection;

        /// <summary>
        /// Gets or sets a value indicating whether the selected item is kept.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Keeps the selected item while locked; otherwise raises SelectionChanged.
        /// </summary>
        /// <param name="e">The change.</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (this.isRestoringSelection)
            {
                return;
            }

            if (this.IsLocked && e.RemovedItems.Count > 0 && this.Items.Contains(e.RemovedItems[0]))
            {
                this.isRestoringSelection = true;
                try
                {
                    this.SelectedItem = e.RemovedItems[0];
                }
                finally
                {
                    this.isRestoringSelection = false;
                }

                return;
            }

            base.OnSelectionChanged(e);
        }
    }
}
