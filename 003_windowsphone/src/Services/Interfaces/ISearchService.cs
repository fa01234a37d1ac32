using System;

namespace Cyvotra.Services.Interfaces
{
    /// <summary>
    /// Matches arrive one string at a time, and searchComplete marks the end.
    /// </summary>
    public interface ISearchService
    {
        /// <summary>
        /// Searches the directory.
        /// </summary>
        /// <param name="value">The search value.</param>
        /// <param name="matchFound">The match found action.</param>
        /// <param name="searchComplete">The search completed action.</param>
        IDisposable SearchDirectory(string value, Action<string> matchFound, Action searchComplete);
    }
}
