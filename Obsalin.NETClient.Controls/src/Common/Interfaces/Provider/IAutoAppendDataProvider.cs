/*
 * Declares one method that returns text to append, derived from the original text and the first
 * match.
 */
namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface IAutoAppendDataProvider
    {
        string GetTextToAppend(string originalText, string firstMatch);
    }
}
