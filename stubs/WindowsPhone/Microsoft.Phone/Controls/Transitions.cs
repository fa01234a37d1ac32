// Stand-in for the phone toolkit's transitions (Microsoft.Phone.Controls): TransitionService with the pages' navigation
// in/out transitions, and the rotate, swivel, slide and turnstile transitions. Nothing animates: Begin raises Completed
// at once, and a navigation transition raises BeginTransition and EndTransition when its page comes or goes.
namespace Microsoft.Phone.Controls
{
    using System;
    using System.Windows;

    /// <summary>A transition at work on an element.</summary>
    public interface ITransition
    {
        event EventHandler Completed;

        void Begin();

        void Stop();

        void Pause();

        void Resume();
    }

    /// <summary>Holds the navigation transitions of pages.</summary>
    public static class TransitionService
    {
        public static readonly DependencyProperty NavigationInTransitionProperty =
            DependencyProperty.RegisterAttached("NavigationInTransition", typeof(NavigationInTransition), typeof(TransitionService), new PropertyMetadata((object)null));

        public static readonly DependencyProperty NavigationOutTransitionProperty =
            DependencyProperty.RegisterAttached("NavigationOutTransition", typeof(NavigationOutTransition), typeof(TransitionService), new PropertyMetadata((object)null));

        public static NavigationInTransition GetNavigationInTransition(UIElement element)
        {
            return (NavigationInTransition)element.GetValue(NavigationInTransitionProperty);
        }

        public static void SetNavigationInTransition(UIElement element, NavigationInTransition value)
        {
            element.SetValue(NavigationInTransitionProperty, value);
        }

        public static NavigationOutTransition GetNavigationOutTransition(UIElement element)
        {
            return (NavigationOutTransition)element.GetValue(NavigationOutTransitionProperty);
        }

        public static void SetNavigationOutTransition(UIElement element, NavigationOutTransition value)
        {
            element.SetValue(NavigationOutTransitionProperty, value);
        }
    }

    /// <summary>The transitions of a page for forward and backward navigation.</summary>
    public class NavigationTransition : DependencyObject
    {
        public event RoutedEventHandler BeginTransition;

        public event RoutedEventHandler EndTransition;

        public TransitionElement Backward { get; set; }

        public TransitionElement Forward { get; set; }

        /// <summary>Runs a transition on the page at once: BeginTransition, the transition's Begin, EndTransition.</summary>
        internal void Run(TransitionElement element, UIElement page)
        {
            this.BeginTransition?.Invoke(this, new RoutedEventArgs());
            element?.GetTransition(page).Begin();
            this.EndTransition?.Invoke(this, new RoutedEventArgs());
        }
    }

    /// <summary>The transitions a page comes in with.</summary>
    public class NavigationInTransition : NavigationTransition
    {
    }

    /// <summary>The transitions a page goes out with.</summary>
    public class NavigationOutTransition : NavigationTransition
    {
    }

    /// <summary>A kind of transition, made into an ITransition for an element.</summary>
    public abstract class TransitionElement : DependencyObject
    {
        public abstract ITransition GetTransition(UIElement element);
    }

    /// <summary>A transition that completes as soon as it begins.</summary>
    internal sealed class ImmediateTransition : ITransition
    {
        public event EventHandler Completed;

        public void Begin()
        {
            this.Completed?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }
    }

    /// <summary>A rotation (when the page turns).</summary>
    public class RotateTransition : TransitionElement
    {
        public RotateTransitionMode Mode { get; set; }

        public override ITransition GetTransition(UIElement element)
        {
            return new ImmediateTransition();
        }
    }

    /// <summary>A swivel.</summary>
    public class SwivelTransition : TransitionElement
    {
        public SwivelTransitionMode Mode { get; set; }

        public override ITransition GetTransition(UIElement element)
        {
            return new ImmediateTransition();
        }
    }

    /// <summary>A slide.</summary>
    public class SlideTransition : TransitionElement
    {
        public SlideTransitionMode Mode { get; set; }

        public override ITransition GetTransition(UIElement element)
        {
            return new ImmediateTransition();
        }
    }

    /// <summary>A turnstile.</summary>
    public class TurnstileTransition : TransitionElement
    {
        public TurnstileTransitionMode Mode { get; set; }

        public override ITransition GetTransition(UIElement element)
        {
            return new ImmediateTransition();
        }
    }

    public enum RotateTransitionMode
    {
        In90Clockwise,
        In90Counterclockwise,
        In180Clockwise,
        In180Counterclockwise,
        Out90Clockwise,
        Out90Counterclockwise,
        Out180Clockwise,
        Out180Counterclockwise,
    }

    public enum SwivelTransitionMode
    {
        FullScreenIn,
        FullScreenOut,
        ForwardIn,
        ForwardOut,
        BackwardIn,
        BackwardOut,
    }

    public enum SlideTransitionMode
    {
        SlideUpFadeIn,
        SlideUpFadeOut,
        SlideDownFadeIn,
        SlideDownFadeOut,
        SlideLeftFadeIn,
        SlideLeftFadeOut,
        SlideRightFadeIn,
        SlideRightFadeOut,
    }

    public enum TurnstileTransitionMode
    {
        ForwardIn,
        ForwardOut,
        BackwardIn,
        BackwardOut,
    }
}
