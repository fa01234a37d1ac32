using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Cyvotra.Common
{
    public static class LateBinding
    {
        /// <summary>
        /// Retrieves the specified command from the specified UI element via Reflection.
        /// </summary>
        /// <param name="itemContainingCommand">The item which contains the command.</param>
        /// <param name="commandName">The name of the command.</param>
        /// <returns>The retrieved command.</returns>
        public static ICommand GetCommand(object itemContainingCommand, string commandName)
        {
            VerifyArgument.IsNotNull(itemContainingCommand);
            VerifyArgument.IsNotNullOrEmpty(commandName);

            ICommand theCommand = null;

            if (itemContainingCommand != null)
            {
                foreach (var property in itemContainingCommand.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (typeof(ICommand).IsAssignableFrom(property.PropertyType) && String.Equals(property.Name, commandName, StringComparison.Ordinal))
                    {
                        // Calls the property getter, which may itself return null.
                        theCommand = (ICommand)property.GetValue(itemContainingCommand, null);
                        break;
                    }
                }
            }

            return theCommand;
        }
    }
}
