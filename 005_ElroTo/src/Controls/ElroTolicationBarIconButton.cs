/*
 * An application bar icon button that can run a command when clicked, getting the command through
 * a delegate instead of holding it directly.
 */
namespace Cyvotra.Controls
{
    using System;
    using System.Windows.Input;
    using Common;
    using Microsoft.Phone.Shell;

    public class ElroTolicationBarIconButton : ApplicationBarIconButton
    {
        public ElroTolicationBarIconButton() : base()
        {
        }

        public ElroTolicationBarIconButton(Uri iconUri) : base(iconUri)
        {
        }

        public void SetCommand(Func<ICommand> command)
        {
            this.SetCommand(command, null);
        }

        public void SetCommand(Func<ICommand> command, object parameter)
        {
            VerifyArgument.IsNotNull(command, "command");

            // The delegate is called on every click, so whatever command it returns at that moment
            // runs; each SetCommand call adds another handler.
            this.Click += (sender, e) => { command().Execute(parameter); };
        }
    }
}
