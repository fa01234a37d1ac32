/*
 * Builds the participants view model for a group conversation, given its id.
 */
namespace Cyvotra.ViewModels
{
	public interface IGroupConversationParticipantsViewModelFactory
	{
		GroupConversationParticipantsViewModel CreateViewModel(uint conversationId);
	}
}
