// Stand-in for Silverlight's System.Windows.UIElement: visibility, opacity, the element tree's parent link,
// and the touch, mouse, key and focus events (raised by the host; they bubble to the parents as in Silverlight).
namespace System.Windows
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>An element of the tree.</summary>
    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));

        public static readonly DependencyProperty IsHitTestVisibleProperty =
            DependencyProperty.Register("IsHitTestVisible", typeof(bool), typeof(UIElement), new PropertyMetadata(true));

        public event EventHandler<GestureEventArgs> Tap;

        public event EventHandler<GestureEventArgs> DoubleTap;

        public event EventHandler<GestureEventArgs> Hold;

        public event RoutedEventHandler GotFocus;

        public event RoutedEventHandler LostFocus;

        public event KeyEventHandler KeyDown;

        public event KeyEventHandler KeyUp;

        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;

        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;

        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        public event MouseButtonEventHandler MouseLeftButtonDown;

        public event MouseButtonEventHandler MouseLeftButtonUp;

        public Visibility Visibility
        {
            get { return (Visibility)this.GetValue(VisibilityProperty); }
            set { this.SetValue(VisibilityProperty, value); }
        }

        public double Opacity
        {
            get { return (double)this.GetValue(OpacityProperty); }
            set { this.SetValue(OpacityProperty, value); }
        }

        public bool IsHitTestVisible
        {
            get { return (bool)this.GetValue(IsHitTestVisibleProperty); }
            set { this.SetValue(IsHitTestVisibleProperty, value); }
        }

        public Transform RenderTransform { get; set; }

        public Size DesiredSize { get; private set; }

        public Size RenderSize { get; private set; }

        /// <summary>Gets the element that holds this one in the tree (panel, content control, items control, ...).</summary>
        internal UIElement TreeParent { get; set; }

        /// <summary>Gets whether the element is in a loaded page's tree.</summary>
        internal bool IsInLoadedTree { get; set; }

        /// <summary>Gets the elements this one holds: a panel's children, a content control's content, an items control's items.</summary>
        internal virtual IEnumerable<object> TreeChildren
        {
            get { yield break; }
        }

        public void Measure(Size availableSize)
        {
            this.DesiredSize = new Size(0, 0);
        }

        public void Arrange(Rect finalRect)
        {
            this.RenderSize = new Size(finalRect.Width, finalRect.Height);
        }

        public void UpdateLayout()
        {
        }

        public void InvalidateMeasure()
        {
        }

        public void InvalidateArrange()
        {
        }

        /// <summary>Raises an event on this element, then on each parent up the tree until one handles it.</summary>
        internal void Bubble<T>(Func<UIElement, Action<object, T>> handlerOf, T args)
            where T : RoutedEventArgs
        {
            if (args.OriginalSource == null)
            {
                args.OriginalSource = this;
            }

            for (var element = this; element != null; element = element.TreeParent)
            {
                handlerOf(element)?.Invoke(element, args);
                if (args is IHandledEventArgs handled && handled.Handled)
                {
                    return;
                }
            }
        }

        internal void RaiseTap(GestureEventArgs e)
        {
            this.Bubble<GestureEventArgs>(x => x.Tap == null ? null : (s, a) => x.Tap(s, a), e);
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            this.Bubble<KeyEventArgs>(x => x.KeyDown == null ? null : (s, a) => x.KeyDown(s, a), e);
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            this.Bubble<KeyEventArgs>(x => x.KeyUp == null ? null : (s, a) => x.KeyUp(s, a), e);
        }

        internal void RaiseManipulationStarted(ManipulationStartedEventArgs e)
        {
            this.Bubble<ManipulationStartedEventArgs>(x => x.ManipulationStarted == null ? null : (s, a) => x.ManipulationStarted(s, a), e);
        }

        internal void RaiseManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            this.Bubble<ManipulationCompletedEventArgs>(x => x.ManipulationCompleted == null ? null : (s, a) => x.ManipulationCompleted(s, a), e);
        }

        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            this.Bubble<MouseButtonEventArgs>(x => x.MouseLeftButtonDown == null ? null : (s, a) => x.MouseLeftButtonDown(s, a), e);
        }

        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            this.Bubble<MouseButtonEventArgs>(x => x.MouseLeftButtonUp == null ? null : (s, a) => x.MouseLeftButtonUp(s, a), e);
        }

        internal void RaiseGotFocus()
        {
            this.Bubble<RoutedEventArgs>(x => x.GotFocus == null ? null : (s, a) => x.GotFocus(s, a), new RoutedEventArgs());
        }

        internal void RaiseLostFocus()
        {
            this.Bubble<RoutedEventArgs>(x => x.LostFocus == null ? null : (s, a) => x.LostFocus(s, a), new RoutedEventArgs());
        }
    }

    /// <summary>Whether an element shows.</summary>
    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    /// <summary>The arguments of a routed event.</summary>
    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    /// <summary>A routed event args that a handler can mark handled, which stops the bubbling.</summary>
    internal interface IHandledEventArgs
    {
        bool Handled { get; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}
