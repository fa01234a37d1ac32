namespace Cyvotra.ViewModels
{
    using Cyvotra.Common;
    using Cyvotra.Model;

    /// <summary>
    /// One participant of a group conversation, as the participants list shows it.
    /// </summary>
    public class ParticipantViewModel : ViewModelBase
    {
        private readonly Participant participant;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParticipantViewModel"/> class. Designer only.
        /// </summary>
        public ParticipantViewModel()
        {
            Verify.IsInDesignTool();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParticipantViewModel"/> class.
        /// </summary>
        /// <param name="participant">The participant.</param>
        public ParticipantViewModel(Participant participant)
        {
            VerifyArgument.IsNotNull(participant, "participant");

            this.participant = participant;
        }

        /// <summary>
        /// Gets the participant's id.
        /// </summary>
        public string ParticipantId
        {
            get { return this.participant.ParticipantId; }
        }

        /// <summary>
        /// Gets the participant's name as shown (the id when it has none).
        /// </summary>
        public string DisplayName
        {
            // A null or empty display name falls back to the id.
            get { return string.IsNullOrEmpty(this.participant.DisplayName) ? this.participant.ParticipantId : this.participant.DisplayName; }
        }

        /// <summary>
        /// Gets a value indicating whether the participant is one of the user's contacts.
        /// </summary>
        public bool IsAuthorized
        {
            get { return this.participant.IsAuthorized; }
        }

        /// <summary>
        /// Gets a value indicating whether the participant, not yet a contact, can be asked to become one.
        /// </summary>
        public bool CanAddParticipant
        {
            // True only when the participant is not authorized, not blocked and not IsCyvotraOut.
            // Any one of the three rules out adding.
            get { return !this.participant.IsAuthorized && !this.participant.IsBlocked && !this.participant.IsCyvotraOut; }
        }
    }
}
