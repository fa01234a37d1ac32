using System;
using System.Windows;
using System.Windows.Controls;

namespace Cyvotra.Controls
{
    /// <summary>
    /// Lays out the children in a grid of equally sized cells.
    /// </summary>
    public class UniformGrid : Panel
    {
        /// <summary>
        /// Reperesents the FirstColumn property.
        /// </summary>
        public static readonly DependencyProperty FirstColumnProperty =
            DependencyProperty.Register(
                "FirstColumn",
                typeof(int),
                typeof(UniformGrid),
                new PropertyMetadata(0, OnFirstColumnPropertyChanged));

        /// <summary>
        /// Represents the Columns property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(
                "Columns",
                typeof(int), 
                typeof(UniformGrid),
                new PropertyMetadata(0, OnColumnsPropertyChanged));

        /// <summary>
        /// Represents the Rows property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register(
                "Rows",
                typeof(int), 
                typeof(UniformGrid),
                new PropertyMetadata(0, OnRowsPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the UniformGrid class.
        /// </summary>
        public UniformGrid()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the column on which the first element is laid out.
        /// </summary>
        /// <remarks>
        /// This defaults to 0 and is clamped at 0 and Columns - 1.
        /// </remarks>
        public int FirstColumn
        {
            get
            {
                return (int)GetValue(FirstColumnProperty);
            }

            set
            {
                this.SetValue(FirstColumnProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of columns.
        /// </summary>
        /// <remarks>
        /// This defaults to 0 and is clamped at 0. If this is set to 0 and rows are set
        /// to 0, then the square root of the number of children will be the columns. If
        /// rows are set, then columns = number of children / Rows, rounded up.
        /// </remarks>
        public int Columns
        {
            get
            {
                return (int)GetValue(ColumnsProperty);
            }

            set
            {
                this.SetValue(ColumnsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of rows.
        /// </summary>
        /// <remarks>
        /// This defaults to 0 and is clamped at 0. If this is set to 0 and the columns
        /// are set to 0, then the square root of the number of children will be the rows.
        /// If the columns are set, then rows = number of children / columns, rounded up.
        /// </remarks>
        public int Rows
        {
            get
            {
                return (int)GetValue(RowsProperty);
            }

            set
            {
                this.SetValue(RowsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the number of rows used in the arrange and measure passes.
        /// </summary>
        private int ComputedRows { get; set; }

        /// <summary>
        /// Gets or sets the number of columns used in the arrange and measure passes.
        /// </summary>
        private int ComputedColumns { get; set; }

        /// <summary>
        /// Compute the maximum size that all of the children require.
        /// </summary>
        /// <param name="availableSize">Size available.</param>
        /// <returns>Size required to arrange all the children.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Compute the panes values.
            this.UpdateComputedValues();

            // UpdateComputedValues leaves ComputedColumns and ComputedRows at 1 or more because
            // the child count is floored at 1, so these divisions never divide by zero. Each child
            // is offered one cell's share of the available size.
            Size size = new Size(availableSize.Width / this.ComputedColumns, availableSize.Height / this.ComputedRows);
            double maximumWidth = 0.0;
            double maximumHeight = 0.0;

            for (int i = 0, count = Children.Count; i < count; ++i)
            {
                UIElement element = Children[i];
                // Measure the child.
                element.Measure(size);
                Size desiredSize = element.DesiredSize;
                
                if (maximumWidth < desiredSize.Width)
                {
                    maximumWidth = desiredSize.Width;
                }

                if (maximumHeight < desiredSize.Height)
                {
                    maximumHeight = desiredSize.Height;
                }
            }

            // Every cell takes the size of the largest child, so the desired size is that maximum
            // multiplied by the grid. For example, children 40 and 60 wide in 3 columns ask for a
            // width of 180.
            return new Size(maximumWidth * this.ComputedColumns, maximumHeight * this.ComputedRows);
        }

        /// <summary>
        /// Arranges the children.
        /// </summary>
        /// <param name="finalSize">Size used by the panel to arrange its children.</param>
        /// <returns>Size used by it's children.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // This relies on ComputedColumns and ComputedRows from the last measure pass. Only the
            // first row is shifted by FirstColumn; later rows start at X = 0.
            Rect finalRect = new Rect(0.0, 0.0, finalSize.Width / this.ComputedColumns, finalSize.Height / this.ComputedRows);
            double width = finalRect.Width;
            // Wrapping one pixel early means accumulated floating-point widths that land just
            // short of finalSize.Width still start a new row, instead of placing a cell past the
            // right edge.
            double rightmostEdge = finalSize.Width - 1.0; // fix for 4988142:Potential Rounding Bug in UniformGrid
            finalRect.X += finalRect.Width * this.FirstColumn;

            // Collapsed children are still arranged at the current cell but do not advance the
            // cursor, so the next visible child takes that same cell.
            foreach (UIElement element in Children)
            {
                // place the next element
                element.Arrange(finalRect);

                // Collapsed elements don't take up space.
                if (element.Visibility != Visibility.Collapsed)
                {
                    // advance to next cell, perhaps down to next row
                    finalRect.X += width;
                    if (finalRect.X >= rightmostEdge)
                    {
                        finalRect.Y += finalRect.Height;
                        finalRect.X = 0.0;
                    }
                }
            }

            return finalSize;
        }

        /// <summary>
        /// Computes the panel values.
        /// </summary>
        private void UpdateComputedValues()
        {
            this.ComputedColumns = this.Columns;
            this.ComputedRows = this.Rows;

            // A FirstColumn that does not fit the column count is reset to 0, not clamped; with
            // Columns at 0, any nonzero FirstColumn is reset. When the value actually changes,
            // this write raises OnFirstColumnPropertyChanged, which invalidates layout again.
            if (this.FirstColumn >= this.ComputedColumns)
            {
                this.FirstColumn = 0;
            }

            if ((this.ComputedRows == 0) || (this.ComputedColumns == 0))
            {
                // find out how many children there are
                int nonCollapsedCount = 0;
                for (int i = 0, count = Children.Count; i < count; i++)
                {
                    UIElement uie = Children[i];
                    if (uie.Visibility != Visibility.Collapsed)
                    {
                        nonCollapsedCount++;
                    }
                }

                // With no visible children the grid still gets one cell, which keeps both computed
                // counts at least 1.
                if (nonCollapsedCount == 0)
                {
                    nonCollapsedCount = 1;
                }

                if (this.ComputedRows == 0)
                {
                    if (this.ComputedColumns > 0)
                    {
                        // This is rounded-up division that counts the FirstColumn offset as
                        // occupied cells. For example, 5 children in 3 columns with FirstColumn 1
                        // give (5 + 1 + 2) / 3 = 2 rows.
                        this.ComputedRows = (nonCollapsedCount + this.FirstColumn + (this.ComputedColumns - 1)) / this.ComputedColumns;
                    }
                    else
                    {
                        // if Rows and Columns are 0, the cells form a square
                        this.ComputedRows = (int)Math.Sqrt(nonCollapsedCount);

                        // This rounds the integer square root up. For example, with 5 children
                        // Sqrt gives 2, and since 4 < 5 it becomes 3, giving a 3 x 3 grid.
                        if ((this.ComputedRows * this.ComputedRows) < nonCollapsedCount)
                        {
                            this.ComputedRows++;
                        }

                        this.ComputedColumns = this.ComputedRows;
                    }
                }
                else if (this.ComputedColumns == 0)
                {
                    // This is rounded-up division, and FirstColumn is not counted here. For
                    // example, 5 children in 2 rows give (5 + 1) / 2 = 3 columns.
                    this.ComputedColumns = (nonCollapsedCount + (this.ComputedRows - 1)) / this.ComputedRows;
                }
            }
        }

        /// <summary>
        /// Called when FirstColumn has changed.
        /// </summary>
        /// <param name="sender">Object whose FirstColumn has changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnFirstColumnPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UniformGrid uniformGrid = sender as UniformGrid;

            if (uniformGrid == null)
            {
                return;
            }

            // A negative value is replaced by 0. That assignment re-enters this callback with 0,
            // which passes validation and invalidates layout.
            if (!ValidateFirstColumn((int)e.NewValue))
            {
                uniformGrid.FirstColumn = 0;
            }
            else
            {
                uniformGrid.Invalidate();
            }
        }

        /// <summary>
        /// Called when Columns has changed.
        /// </summary>
        /// <param name="sender">Object whose Columns has changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnColumnsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UniformGrid uniformGrid = sender as UniformGrid;

            if (uniformGrid == null)
            {
                return;
            }

            // A negative count is reset to 0, and the re-entered callback then invalidates layout,
            // the same way as for FirstColumn.
            if (!ValidateColumns((int)e.NewValue))
            {
                uniformGrid.Columns = 0;
            }
            else
            {
                uniformGrid.Invalidate();
            }
        }

        /// <summary>
        /// Called when Rows has changed.
        /// </summary>
        /// <param name="sender">Object whose Rows has changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnRowsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UniformGrid uniformGrid = sender as UniformGrid;

            if (uniformGrid == null)
            {
                return;
            }

            // A negative count is reset to 0, and the re-entered callback then invalidates layout,
            // the same way as for FirstColumn.
            if (!ValidateRows((int)e.NewValue))
            {
                uniformGrid.Rows = 0;
            }
            else
            {
                uniformGrid.Invalidate();
            }
        }

        /// <summary>
        /// Validates the FirstColumn property.
        /// </summary>
        /// <param name="firstColumn">FirstColumn property value.</param>
        /// <returns>True if it is valid; otherwise false.</returns>
        private static bool ValidateFirstColumn(int firstColumn)
        {
            return (firstColumn >= 0);
        }

        /// <summary>
        /// Validates the Columns property.
        /// </summary>
        /// <param name="columnCount">Number of columns</param>
        /// <returns>True if it is valid; otherwise false.</returns>
        private static bool ValidateColumns(int columnCount)
        {
            return (columnCount >= 0);
        }

        /// <summary>
        /// Validates the Rows property.
        /// </summary>
        /// <param name="rowCount">Rows property value.</param>
        /// <returns>True if it is valid; otherwise false.</returns>
        private static bool ValidateRows(int rowCount)
        {
            return (rowCount >= 0);
        }

        /// <summary>
        /// Forces the measure and arrange.
        /// </summary>
        private void Invalidate()
        {
            InvalidateMeasure();
            InvalidateArrange();
        }
    }
}
