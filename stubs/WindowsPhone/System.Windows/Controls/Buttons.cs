// Stand-in for Silverlight's buttons: ButtonBase (Click, Command), Button, HyperlinkButton, RepeatButton,
// ToggleButton (IsChecked, Checked/Unchecked), CheckBox, RadioButton. The host's tap clicks them.
namespace System.Windows.Controls
{
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>A button.</summary>
    public class Button : ButtonBase
    {
    }

    /// <summary>A button that navigates to a page or web address.</summary>
    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }

        public string TargetName { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            if (this.NavigateUri != null && !this.NavigateUri.IsAbsoluteUri)
            {
                (Application.Current?.RootVisual as Navigation.INavigate ?? Microsoft.Phone.Controls.PhoneApplicationFrame.Current)?.Navigate(this.NavigateUri);
            }
            else if (this.NavigateUri != null)
            {
                WindowsPhone.PhoneStandIn.TaskShown("HyperlinkButton " + this.NavigateUri);
            }
        }
    }

    /// <summary>A check box.</summary>
    public class CheckBox : ToggleButton
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    using System.Windows.Input;

    /// <summary>A button that clicks while it is held (one click per tap here).</summary>
    public class RepeatButton : ButtonBase
    {
        public int Delay { get; set; } = 500;

        public int Interval { get; set; } = 33;
    }

    /// <summary>The base of buttons: Click and Command.</summary>
    public abstract class ButtonBase : ContentControl
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ButtonBase), new PropertyMetadata((object)null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonBase), new PropertyMetadata((object)null));

        public event RoutedEventHandler Click;

        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        /// <summary>Clicks the button as a tap does (nothing when it is disabled).</summary>
        internal void PerformClick()
        {
            if (this.IsEnabled)
            {
                this.OnClick();
            }
        }

        protected virtual void OnClick()
        {
            this.Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            var command = this.Command;
            if (command != null && command.CanExecute(this.CommandParameter))
            {
                command.Execute(this.CommandParameter);
            }
        }
    }

    /// <summary>A button that is checked or not.</summary>
    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), new PropertyMetadata(false));

        public event RoutedEventHandler Checked;

        public event RoutedEventHandler Unchecked;

        public event RoutedEventHandler Indeterminate;

        public bool? IsChecked
        {
            get { return (bool?)this.GetValue(IsCheckedProperty); }
            set { this.SetValue(IsCheckedProperty, value); }
        }

        protected override void OnClick()
        {
            // Unlike Silverlight's ToggleButton, which has IsThreeState and turns a null IsChecked
            // into false, this stub has no three-state cycling and a null IsChecked becomes true.
            this.IsChecked = this.IsChecked != true;
            base.OnClick();
        }

        internal override void OnPropertyChangedInternal(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnPropertyChangedInternal(dp, oldValue, newValue);
            if (dp == IsCheckedProperty)
            {
                var args = new RoutedEventArgs { OriginalSource = this };
                var value = (bool?)newValue;
                (value == true ? this.Checked : value == false ? this.Unchecked : this.Indeterminate)?.Invoke(this, args);
            }
        }
    }
}
