// Stand-in for Silverlight's ScrollViewer, ProgressBar and its range base (inert layout).
namespace System.Windows.Controls
{
    using System.Windows.Controls.Primitives;

    /// <summary>A scrolling view of its content (no scrolling happens: offsets are kept).</summary>
    public sealed class ScrollViewer : ContentControl
    {
        public double VerticalOffset { get; private set; }

        public double ScrollableHeight => 0;

        public void ScrollToVerticalOffset(double offset)
        {
            this.VerticalOffset = offset;
        }
    }

    /// <summary>A progress bar.</summary>
    public class ProgressBar : RangeBase
    {
        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(ProgressBar), new PropertyMetadata(false));

        public bool IsIndeterminate
        {
            get { return (bool)this.GetValue(IsIndeterminateProperty); }
            set { this.SetValue(IsIndeterminateProperty, value); }
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>A control with a value in a range.</summary>
    public abstract class RangeBase : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(RangeBase), new PropertyMetadata(0.0));

        public double Maximum { get; set; } = 1;

        public double Value
        {
            get { return (double)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }
    }
}
