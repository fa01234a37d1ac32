// Stand-in for Silverlight's System.Net.HttpUtility: URL encoding, as .NET's WebUtility does it (a space becomes '+').
namespace System.Net
{
    /// <summary>
    /// Encodes text for URLs.
    /// </summary>
    public static class HttpUtility
    {
        /// <summary>
        /// Encodes text for a URL's query string.
        /// </summary>
        /// <param name="url">The text.</param>
        /// <returns>The encoded text.</returns>
        public static string UrlEncode(string url)
        {
            return WebUtility.UrlEncode(url);
        }
    }
}
