/*
 * Plain data describing one conversation participant: id, avatar, name, availability and
 * capability or status flags. Every property is settable, and nothing validates or links them.
 */
using System.Windows.Media;
using Cyvotra.Services.Interfaces;

namespace Cyvotra.Model
{
    public class Participant
    {
        public string ParticipantId { get; set; }

        public ImageSource Avatar { get; set; }

        public string DisplayName { get; set; }

        public Availability Availability { get; set; }  

        public bool IsVideoCapable { get; set; }

        public bool IsAuthorized { get; set; }

        public bool IsBlocked { get; set; }

        public bool IsCyvotraOut { get; set; }
    }
}
