// Stand-in for Silverlight's System.Windows.MessageBox: the host answers (PhoneStandIn.AnswerMessageBox).
namespace System.Windows
{
    using WindowsPhone;

    /// <summary>Shows a message and waits for the user's answer.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            bool ok = PhoneStandIn.Ask(messageBoxText, caption, button == MessageBoxButton.OKCancel);
            return ok || button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    /// <summary>The buttons of a message box.</summary>
    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
    }

    /// <summary>The user's answer to a message box.</summary>
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }
}
