/*
 * Builds a ParticipantViewModel from a Participant model.
 */
using Cyvotra.Model;

namespace Cyvotra.ViewModels.Factories
{
    public interface IParticipantViewModelFactory
    {
        ParticipantViewModel CreateViewModel(Participant participant);
    }
}
