/*
 * Escapes query operators by putting a backslash before each occurrence, so the search engine
 * reads them as plain text; null or empty input comes back unchanged.
 */
using System;


namespace Obsalin.NETClient.Controls.Common.Helpers
{
    /// <summary>
    /// Helper class to process search terms.
    /// </summary>
    public static class SearchTermHelper
    {
        /// <summary>
        /// Characters which will be escaped to enable the use of a search term without changig it´s char composition
        /// </summary>
        public static string EscapeSearchTerm(string searchTerm)
        {
            string result = searchTerm;
            // nothing to do.
            if (string.IsNullOrEmpty(searchTerm))
                return result;

            // The backslash must come first: escaped last, it would double the backslashes just
            // added, so "a+b" would end as "a\\+b" instead of "a\+b".
            var replacements = new[]
                               {
                                   @"\",
                                   @"/", "+", "=", "&&", "||", ">", "<", "!", "{", "}", "^", "~", "?", ":"
                               };

            foreach (var replacement in replacements)
            {
                // "&&" and "||" are escaped only as pairs, so "a&&b" becomes "a\&&b" while a lone
                // "&" stays as it is.
                result = result.Replace(replacement, @"\" + replacement);
            }

            return result;
        }
    }
}
