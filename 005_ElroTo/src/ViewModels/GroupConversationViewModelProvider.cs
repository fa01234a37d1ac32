/*
 * Four ways a group conversation view model can be created, new or existing.
 */
namespace Cyvotra.ViewModels
{
    public enum GroupConversationViewModelCreationKind
    {
        NewFromOneToOneContactId,
        NewFromParticipantList,
        ExistingWithNewParticipants,
        Existing
    }
}
