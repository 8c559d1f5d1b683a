using System;
using System.Collections.Generic;
using System.Text;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;

namespace Obsalin.NETClient.Controls.Common.Search
{
    /// <summary>
    /// Reads the filters a user typed into the text of a direct search (<c>FilterTerm:(value)</c>).
    /// </summary>
    public static class SearchTermFilterHelper
    {
        /// <summary>
        /// Sets the term filters of the given filters from the filter terms in the search text.
        /// </summary>
        /// <param name="searchTerm">the text the user entered</param>
        /// <param name="filters">the filters of the search; their term filters are replaced</param>
        /// <returns>the search text without the filter terms, and the filter terms found</returns>
        public static Tuple<string, string> ParseSearchTerm(string searchTerm, IEnumerable<IDirectSearchFilter> filters)
        {
            var remaining = searchTerm ?? string.Empty;
            var foundTerms = new StringBuilder();

            if (filters != null)
            {
                foreach (var filter in filters)
                {
                    if (filter == null || string.IsNullOrEmpty(filter.FilterTerm))
                    {
                        continue;
                    }

                    filter.ResetTermFilters();
                    var start = IndexOfTerm(remaining, filter.FilterTerm, 0);
                    while (start >= 0)
                    {
                        var valueStart = start + filter.FilterTerm.Length + 2;
                        var valueEnd = IndexOfClosingBracket(remaining, valueStart);
                        var value = remaining.Substring(valueStart, valueEnd - valueStart);

                        filter.AddTermFilter(value);
                        foundTerms.Append(remaining.Substring(start, Math.Min(valueEnd + 1, remaining.Length) - start)).Append(' ');

                        remaining = remaining.Remove(start, Math.Min(valueEnd + 1, remaining.Length) - start);
                        start = IndexOfTerm(remaining, filter.FilterTerm, start);
                    }
                }
            }

            return Tuple.Create(CollapseWhiteSpace(remaining), foundTerms.ToString().Trim());
        }

        // a filter term starts a word and is followed by ":("
        private static int IndexOfTerm(string text, string filterTerm, int startIndex)
        {
            var pattern = filterTerm + ":(";
            for (var index = text.IndexOf(pattern, startIndex, StringComparison.CurrentCultureIgnoreCase); index >= 0;
                 index = text.IndexOf(pattern, index + 1, StringComparison.CurrentCultureIgnoreCase))
            {
                if (index == 0 || char.IsWhiteSpace(text[index - 1]) || text[index - 1] == '(')
                {
                    return index;
                }
            }
            return -1;
        }

        // the bracket closing the value (brackets inside quotes or nested ones do not end it); the end of the text if there is none
        private static int IndexOfClosingBracket(string text, int valueStart)
        {
            var depth = 0;
            var inQuotes = false;
            for (var i = valueStart; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                }
                else if (!inQuotes && c == '(')
                {
                    depth++;
                }
                else if (!inQuotes && c == ')')
                {
                    if (depth == 0)
                    {
                        return i;
                    }
                    depth--;
                }
            }
            return text.Length;
        }

        private static string CollapseWhiteSpace(string text)
        {
            return string.Join(" ", text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
