/*
 * Builds the chat view model for a group conversation, given its id.
 */
namespace Cyvotra.ViewModels
{
	public interface IGroupConversationMessagesViewModelFactory
	{
		GroupConversationChatViewModel CreateViewModel(uint conversationId);
	}
}
