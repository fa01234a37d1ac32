namespace Cyvotra.Common
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command that runs an action, when the optional condition allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        /// <summary>
        /// Initializes a new instance of the RelayCommand class that can always run.
        /// </summary>
        /// <param name="execute">The action to run.</param>
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The action to run.</param>
        /// <param name="canExecute">Tells whether the command can run; null means always.</param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // A null action is refused here, so Execute never needs to check for it.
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
        /// Tells whether the command can run now.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        /// <returns>True if the command can run.</returns>
        public bool CanExecute(object parameter)
        {
            // A missing condition means the command can always run. The parameter is ignored both
            // here and in Execute.
            return this.canExecute == null || this.canExecute();
        }

        /// <summary>
        /// Runs the command if it can run.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        public void Execute(object parameter)
        {
            // Execute checks the condition itself, so calling it directly while the command cannot
            // run does nothing.
            if (this.CanExecute(parameter))
            {
                this.execute();
            }
        }
    }
}
