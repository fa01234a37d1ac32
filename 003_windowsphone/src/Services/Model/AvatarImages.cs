namespace Cyvotra.Services.Model
{
    #region Using Directives

    using System.Windows.Media;

    using Cyvotra.Common;
    using Cyvotra.Services.Interfaces;

    #endregion

    /// <summary>
    /// Represents a container class for 2 sized avatar image variant
    /// </summary>
    public class AvatarImages
    {
        /// <summary>
        /// The contacts service.
        /// </summary>
        private readonly IContactsService contactsService;

        /// <summary>
        /// The contact id for the avatar.
        /// </summary>
        private readonly string contactId;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AvatarImages"/> class.
        /// </summary>
        /// <param name="contactsService">
        /// The contacts service.
        /// </param>
        /// <param name="contactId">
        /// The associated contact id.
        /// </param>
        public AvatarImages(IContactsService contactsService, string contactId)
        {
            // Both the service and the id must be supplied. An empty id is rejected as well as a
            // null one.
            VerifyArgument.IsNotNull(contactsService, "contactsService");
            VerifyArgument.IsNotNullOrEmpty(contactId, "contactId");

            this.contactsService = contactsService;

            this.contactId = contactId;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the small image for the associated contact.
        /// </summary>
        public ImageSource SmallImage
        {
            // Each read asks the contacts service again; nothing is cached in this object.
            get { return this.contactsService.GetSmallAvatarImage(this.contactId); }
        }

        /// <summary>
        /// Gets a larger image for the associated contact. Will load the default image if that is the case.
        /// </summary>
        public ImageSource LargeImage
        {
            // Each read asks the contacts service again. Unlike SmallImage, this uses the call
            // that can supply a default image.
            get { return this.contactsService.GetLargeOrDefaultAvatarImage(this.contactId); }
        }

        #endregion Public Properties
    }
}
