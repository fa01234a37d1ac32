/*
 * Wraps a TextMessage in a new TextMessageViewModel and throws on null; each call returns a fresh
 * instance and nothing is cached.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Model;

    public class TextMessageViewModelFactory : ITextMessageViewModelFactory
    {
        public TextMessageViewModel CreateViewModel(TextMessage message)
        {
            VerifyArgument.IsNotNull(message, "message");
            return new TextMessageViewModel(message);
        }
    }
}
