namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// The property of a contact that changed.
    /// </summary>
    public enum ContactPropertyKind
    {
        /// <summary>Display name.</summary>
        DisplayName,

        /// <summary>Mood message.</summary>
        MoodMessage,

        /// <summary>Avatar image.</summary>
        AvatarImage,

        /// <summary>Availability (presence).</summary>
        Availability,

        /// <summary>Date of birth.</summary>
        DateOfBirth,

        /// <summary>Mobile phone number.</summary>
        PhoneMobile,

        /// <summary>Home phone number.</summary>
        PhoneHome,

        /// <summary>Office phone number.</summary>
        PhoneOffice,

        /// <summary>Gender.</summary>
        Gender,

        /// <summary>City.</summary>
        City,

        /// <summary>Country.</summary>
        Country,

        /// <summary>Province.</summary>
        Province,

        /// <summary>Languages.</summary>
        Languages,

        /// <summary>About me text.</summary>
        About,

        /// <summary>Home page.</summary>
        HomePage
    }
}
