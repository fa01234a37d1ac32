using System.Windows;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Display Message box.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows a message box with yes/no button and given message.
        /// </summary>
        /// <param name="message">Message to display.</param>
        /// <returns>Whether is pressed yes/no button.</returns>
        MessageBoxResult Show(string message);

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">Message to display.</param>
        /// <param name="button">Button type.</param>
        /// <returns>Which button was pressed.></returns>
        MessageBoxResult Show(string message, MessageBoxButton button);
    }
}
