/*
 * Builds a TextMessageViewModel from a TextMessage model.
 */
using Cyvotra.Model;

namespace Cyvotra.ViewModels.Factories
{
    public interface ITextMessageViewModelFactory
    {
        TextMessageViewModel CreateViewModel(TextMessage message);
    }
}
