/*
 * Wraps each Participant in a new ParticipantViewModel after rejecting null; it keeps no state and
 * no cache.
 */
namespace Cyvotra.ViewModels.Factories
{
    using Cyvotra.Common;
    using Cyvotra.Model;

    public class ParticipantViewModelFactory : IParticipantViewModelFactory
    {
        public ParticipantViewModel CreateViewModel(Participant participant)
        {
            VerifyArgument.IsNotNull(participant, "participant");

            return new ParticipantViewModel(participant);
        }
    }
}
