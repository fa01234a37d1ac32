// Stand-in for Microsoft.Phone.Shell's PhoneApplicationService (the app's lifecycle events, raised by the host),
// its event arguments, IdleDetectionMode, and the SystemTray (inert).
namespace Microsoft.Phone.Shell
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>The app's lifecycle: Launching, Activated, Deactivated, Closing; and its State.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();

        /// <summary>
        /// This stub only stores the value. On the phone, Disabled keeps the app running under the
        /// lock screen; here nothing is ever locked or deactivated, whatever is set.
        /// </summary>
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }

        /// <summary>
        /// This stub only stores the value as well. On the phone, Disabled stops the screen from
        /// locking when the user is idle; here no lock happens either way.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        internal void RaiseLaunching()
        {
            this.Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseActivated(bool isApplicationInstancePreserved)
        {
            this.Activated?.Invoke(this, new ActivatedEventArgs(isApplicationInstancePreserved));
        }

        internal void RaiseDeactivated()
        {
            this.Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            this.Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    /// <summary>The arguments of Launching.</summary>
    public sealed class LaunchingEventArgs : EventArgs
    {
    }

    /// <summary>The arguments of Activated.</summary>
    public sealed class ActivatedEventArgs : EventArgs
    {
        internal ActivatedEventArgs(bool isApplicationInstancePreserved)
        {
            this.IsApplicationInstancePreserved = isApplicationInstancePreserved;
        }

        public bool IsApplicationInstancePreserved { get; }
    }

    /// <summary>The arguments of Deactivated.</summary>
    public sealed class DeactivatedEventArgs : EventArgs
    {
    }

    /// <summary>The arguments of Closing.</summary>
    public sealed class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>Whether the phone may lock or stop the app when idle.</summary>
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled,
    }

    /// <summary>The phone's status bar (inert).</summary>
    public static class SystemTray
    {
        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SystemTray), new PropertyMetadata(true));

        public static bool IsVisible { get; set; } = true;

        public static Color ForegroundColor { get; set; }

        public static Color BackgroundColor { get; set; }

        public static double Opacity { get; set; } = 1.0;

        public static bool GetIsVisible(DependencyObject element)
        {
            return (bool)element.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            element.SetValue(IsVisibleProperty, isVisible);
        }
    }
}
