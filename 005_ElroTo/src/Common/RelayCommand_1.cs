namespace Cyvotra.Common
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that runs an action with the command's parameter, when the optional condition allows it.
    /// </summary>
    /// <typeparam name="T">The type of the parameter.</typeparam>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        /// <summary>
        /// Initializes a new instance of the RelayCommand class that can always run.
        /// </summary>
        /// <param name="execute">The action to run.</param>
        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The action to run.</param>
        /// <param name="canExecute">Tells whether the command can run with a parameter; null means always.</param>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Occurs when the command's ability to run may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Tells whether the command can run with the parameter.
        /// </summary>
        /// <param name="parameter">The parameter, of type T (or null).</param>
        /// <returns>True if the command can run.</returns>
        public bool CanExecute(object parameter)
        {
            // Uses the same conversion as Execute, so the condition and the action see the same
            // value.
            return this.canExecute == null || this.canExecute(Convert(parameter));
        }

        /// <summary>
        /// Runs the command with the parameter if it can run.
        /// </summary>
        /// <param name="parameter">The parameter, of type T (or null).</param>
        public void Execute(object parameter)
        {
            // Execute checks the condition again and skips the action if it refuses.
            if (this.CanExecute(parameter))
            {
                this.execute(Convert(parameter));
            }
        }

        /// <summary>
        /// Null becomes default(T), so for a value type such as int a null parameter arrives as 0.
        /// A non-null value that is not a T makes the cast throw InvalidCastException, in
        /// CanExecute as well as in Execute.
        /// </summary>
        private static T Convert(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
