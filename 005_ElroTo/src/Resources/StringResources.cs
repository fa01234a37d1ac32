namespace Cyvotra.Resources
{
    /// <summary>
    /// Providing access to the localized strings.
    /// </summary>
    public class StringResources
    {
        /// <summary>
        /// One shared instance, created once when the type is first used, so every caller reads the
        /// same object.
        /// </summary>
        private static readonly LocalizedStrings stringResource = new LocalizedStrings();

        /// <summary>
        /// Gets the localized strings.
        /// </summary>
        public static LocalizedStrings StringResource
        {
            get
            {
                return stringResource;
            }
        }

        /// <summary>
        /// LocationStrings has an internal constructor, so the instance is created here, within the
        /// same assembly.
        /// </summary>
        private static readonly LocationStrings locationResource = new LocationStrings();

        /// <summary>
        /// Gets the location strings.
        /// </summary>
        public static LocationStrings LocationResource
        {
            get
            {
                return locationResource;
            }
        }
    }
}
