/*
 * Builds a SetTopicViewModel for the conversation with the given id.
 */
namespace Cyvotra.ViewModels
{
	public interface ISetTopicViewModelFactory
	{
		SetTopicViewModel CreateViewModel(uint conversationOid);
	}
}
