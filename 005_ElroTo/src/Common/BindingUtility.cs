/*
 * Defines two attached properties that let XAML wire control events to a view model. Tap holds an
 * ICommand. Its change callback subscribes one shared static OnTap handler to the element's Tap
 * event. OnTap then reads the command back from the element and runs it with the gesture
 * arguments. UpdateSourceOnChange is a bool: when it is true on a TextBox or PasswordBox, every
 * text or password change pushes the current value through the existing binding to its source.
 * Each command and flag is stored on the element itself.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Cyvotra.Common
{
    /// <summary>
    /// A item has to bind (to a type of XXX.Tap), where _value is the property in _viewmodel:
    /// 1, In xaml, bind type='Cyvotra.Common.BindingUtility' property='Tap'.
    /// 2, In viewmodel, create a _command property and expose that to tap property of a item;
    /// 3, Implement a handler _doSomething(...) for _command
    /// </summary>
    public static class BindingUtility
    {
        /// <summary>
        /// Defaults to false. Its change callback adds or removes the change handlers, and the
        /// callback runs only when the value actually changes, so setting true twice does not
        /// subscribe twice.
        /// </summary>
        public static readonly DependencyProperty UpdateSourceOnChangeProperty =
            DependencyProperty.RegisterAttached("UpdateSourceOnChange", typeof(bool), typeof(BindingUtility), new PropertyMetadata(false, OnUpdateSourceOnChangePropertyChanged));

        /// <summary>
        /// Defaults to null. Because the command lives on the element, one static handler serves
        /// every element.
        /// </summary>
        public static readonly DependencyProperty TapProperty =
            DependencyProperty.RegisterAttached("Tap", typeof(ICommand), typeof(BindingUtility), new PropertyMetadata(null, OnTapPropertyChanged));

        public static bool GetUpdateSourceOnChange(DependencyObject d)
        {
            VerifyArgument.IsNotNull(d);
            return (bool)d.GetValue(UpdateSourceOnChangeProperty);
        }

        public static void SetUpdateSourceOnChange(DependencyObject d, bool value)
        {
            VerifyArgument.IsNotNull(d);
            VerifyArgument.IsNotNull(value);
            d.SetValue(UpdateSourceOnChangeProperty, value);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Tap is only available on UIElement")]
        public static ICommand GetTap(UIElement element)
        {
            VerifyArgument.IsNotNull(element);
            return (ICommand)element.GetValue(TapProperty);
        }

        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Tap is only available on UIElement")]
        public static void SetTap(UIElement element, ICommand value)
        {
            VerifyArgument.IsNotNull(element);
            VerifyArgument.IsNotNull(value);
            element.SetValue(TapProperty, value);
        }

        /// <summary>
        /// Throws for targets that are not UIElements. Swapping one command for another removes and
        /// then re-adds OnTap, which leaves exactly one subscription; setting null only removes it.
        /// </summary>
        private static void OnTapPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = d as UIElement;
            if (element == null)
            {
                throw new ArgumentException("You must set the Tap attached property on an element that derives from UIElement.");
            }

            ICommand oldValue = e.OldValue as ICommand;
            if (oldValue != null)
            {
                element.Tap -= OnTap;
            }

            ICommand newValue = e.NewValue as ICommand;
            if (newValue != null)
            {
                element.Tap += OnTap;
            }
        }

        private static void OnTap(object sender, GestureEventArgs e)
        {
            UIElement element = sender as UIElement;

            // The command is read when the tap happens rather than captured earlier, so a later
            // SetTap takes effect without resubscribing.
            ICommand command = GetTap(element);
            // The gesture arguments are the command parameter for both CanExecute and Execute;
            // when CanExecute returns false the tap is ignored.
            if (command != null && command.CanExecute(e))
            {
                command.Execute(e);
            }
        }

        private static void OnUpdateSourceOnChangePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are neither a TextBox nor a PasswordBox are ignored without error,
            // unlike Tap, which throws.
            var textbox = d as TextBox;
            var passwordbox = d as PasswordBox;

            if (textbox != null)
            {
                if ((bool)e.NewValue)
                {
                    textbox.TextChanged += OnTextChanged;
                }
                else
                {
                    textbox.TextChanged -= OnTextChanged;
                }
            }

            if (passwordbox != null)
            {
                if ((bool)e.NewValue)
                {
                    passwordbox.PasswordChanged += OnPasswordChanged;
                }
                else
                {
                    passwordbox.PasswordChanged -= OnPasswordChanged;
                }
            }
        }

        private static void OnTextChanged(object s, TextChangedEventArgs e)
        {
            TextBox textbox = s as TextBox;
            if (textbox != null)
            {
                // If Text has no binding the expression is null and nothing happens; otherwise the
                // current text is written to the source on every change.
                var binding = textbox.GetBindingExpression(TextBox.TextProperty);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
            }
        }

        private static void OnPasswordChanged(object s, RoutedEventArgs e)
        {
            PasswordBox passwordbox = s as PasswordBox;
            if (passwordbox != null)
            {
                var binding = passwordbox.GetBindingExpression(PasswordBox.PasswordProperty);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
            }
        }
    }
}
