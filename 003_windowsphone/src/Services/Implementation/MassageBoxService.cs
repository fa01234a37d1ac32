/*
 * Shows message boxes through the platform MessageBox. The overload that takes a button set passes
 * an empty caption.
 */
using System.Windows;

using Cyvotra.Services.Interfaces;

namespace Cyvotra.Services.Implementation
{
    public class MessageBoxService : IMessageBoxService
    {
        public MessageBoxResult Show(string message)
        {
            return MessageBox.Show(message);
        }

        public MessageBoxResult Show(string message, MessageBoxButton button)
        {
            return MessageBox.Show(message, string.Empty, button);
        }
    }
}
