/*
 * Declares a search model with a SearchType that can write itself to a string and load itself from
 * one.
 */
using Obsalin.NETClient.Common.Helpers;
namespace Obsalin.NETClient.Controls.Common.Interfaces.Search
{
    public interface ISearchModel
    {
        SearchType SearchType { get; }

        string GetSearchString();

        void LoadFromSearchString(string searchString);
    }
}
