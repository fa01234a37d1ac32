using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Cyvotra.Common
{
    /// <summary>
    /// Provides a generic way to trigger a bound command from an event. 
    /// </summary>
    public class EventToCommand : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Dependency properties so Command, CommandParameter and EventArgs can be bound in XAML.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register("Command", typeof(ICommand), typeof(EventToCommand), null);

        public static readonly DependencyProperty CommandParameterProperty =
                DependencyProperty.Register("CommandParameter", typeof(object), typeof(EventToCommand), null);

        /// <summary>
        /// Holds the arguments of the most recent event that fired the trigger.
        /// </summary>
        public static readonly DependencyProperty EventArgsProperty =
                DependencyProperty.Register("EventArgs", typeof(object), typeof(EventToCommand), null);

        /// <summary>
        /// Gets or sets the EventArgs.
        /// </summary>
        public object EventArgs
        {
            get
            {
                return this.GetValue(EventArgsProperty);
            }

            set
            {
                this.SetValue(EventArgsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command property.        
        /// </summary>
        public ICommand Command
        {
            get
            {
                return (ICommand)this.GetValue(CommandProperty);
            }

            set
            {
                this.SetValue(CommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
        public object CommandParameter
        {
            get
            {
                return this.GetValue(CommandParameterProperty);
            }

            set
            {
                this.SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected override void Invoke(object parameter)
        {
            // Stored before the command check, so it holds the latest arguments even when the
            // command is null or refuses to run.
            this.EventArgs = parameter;

            // CanExecute and Execute both get CommandParameter, not the event arguments; with no
            // command bound nothing happens.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
