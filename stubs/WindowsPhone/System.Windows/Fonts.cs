// Stand-in for Silverlight's System.Windows font values: FontWeight(s) and FontStyle(s) (inert).
namespace System.Windows
{
    /// <summary>A font weight.</summary>
    public struct FontWeight
    {
        internal int Weight { get; set; }
    }

    /// <summary>The named font weights.</summary>
    public static class FontWeights
    {
        public static FontWeight Normal => new FontWeight { Weight = 400 };

        public static FontWeight Bold => new FontWeight { Weight = 700 };
    }

    /// <summary>A font style.</summary>
    public struct FontStyle
    {
    }

    /// <summary>The named font styles.</summary>
    public static class FontStyles
    {
        /// <summary>
        /// Silverlight's FontStyles also has Italic.
        /// </summary>
        public static FontStyle Normal => new FontStyle();
    }
}
