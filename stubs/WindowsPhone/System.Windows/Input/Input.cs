// Stand-in for Silverlight's System.Windows.Input: the touch (gesture and manipulation), mouse and key event arguments,
// Key, and the input scope of a text box. The host raises these events.
namespace System.Windows.Input
{
    using System.Collections.Generic;

    /// <summary>The arguments of Tap, DoubleTap and Hold.</summary>
    public class GestureEventArgs : RoutedEventArgs, IHandledEventArgs
    {
        public bool Handled { get; set; }

        public Point GetPosition(UIElement relativeTo)
        {
            return new Point(0, 0);
        }
    }

    /// <summary>The delegate of KeyDown and KeyUp.</summary>
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    /// <summary>The arguments of KeyDown and KeyUp.</summary>
    public sealed class KeyEventArgs : RoutedEventArgs, IHandledEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            this.Key = key;
        }

        public Key Key { get; }

        public bool Handled { get; set; }
    }

    /// <summary>The keys of the phone's keyboard.</summary>
    public enum Key
    {
        None = 0,
        Back = 1,
        Tab = 2,
        Enter = 3,
        Space = 9,
        Unknown = 255,
    }

    /// <summary>A manipulation's translation and scale.</summary>
    public sealed class ManipulationDelta
    {
        public Point Translation { get; internal set; }
    }

    /// <summary>The arguments of ManipulationStarted.</summary>
    public sealed class ManipulationStartedEventArgs : RoutedEventArgs, IHandledEventArgs
    {
        public bool Handled { get; set; }

        public UIElement ManipulationContainer { get; internal set; }

        public void Complete()
        {
        }
    }

    /// <summary>The arguments of ManipulationDelta.</summary>
    public sealed class ManipulationDeltaEventArgs : RoutedEventArgs, IHandledEventArgs
    {
        public bool Handled { get; set; }

        public UIElement ManipulationContainer { get; internal set; }

        public void Complete()
        {
        }
    }

    /// <summary>The arguments of ManipulationCompleted.</summary>
    public sealed class ManipulationCompletedEventArgs : RoutedEventArgs, IHandledEventArgs
    {
        public bool Handled { get; set; }

        public ManipulationDelta TotalManipulation { get; internal set; } = new ManipulationDelta();

        public UIElement ManipulationContainer { get; internal set; }
    }

    /// <summary>The delegate of mouse button events.</summary>
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    /// <summary>The arguments of a mouse move.</summary>
    public class MouseEventArgs : RoutedEventArgs
    {
        public Point GetPosition(UIElement relativeTo)
        {
            return new Point(0, 0);
        }
    }

    /// <summary>The arguments of a mouse button event.</summary>
    public sealed class MouseButtonEventArgs : MouseEventArgs, IHandledEventArgs
    {
        public bool Handled { get; set; }
    }

    /// <summary>The kind of keyboard a text box asks for.</summary>
    public sealed class InputScope : DependencyObject
    {
        public List<InputScopeName> Names { get; } = new List<InputScopeName>();
    }

    /// <summary>One name of an input scope.</summary>
    public sealed class InputScopeName : DependencyObject
    {
        public InputScopeName()
        {
        }

        public InputScopeName(InputScopeNameValue nameValue)
        {
            this.NameValue = nameValue;
        }

        public InputScopeNameValue NameValue { get; set; }
    }

    /// <summary>The keyboards a text box can ask for.</summary>
    public enum InputScopeNameValue
    {
        Default = 0,
        Url = 1,
        EmailSmtpAddress = 5,
        Number = 29,
        TelephoneNumber = 32,
        Text = 49,
        Chat = 50,
        Search = 51,
        NameOrPhoneNumber = 52,
    }
}
