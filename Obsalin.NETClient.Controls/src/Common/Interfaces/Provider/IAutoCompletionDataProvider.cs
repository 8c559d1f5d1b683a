/*
 * Declares one method that returns a list of suggestion strings for a text pattern.
 */
using System.Collections.Generic;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface IAutoCompletionDataProvider
    {
        IList<string> GetAutoCompletionSuggestionsFor(string textPattern);
    }
}
