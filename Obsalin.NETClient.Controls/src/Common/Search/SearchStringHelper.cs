using System;
using System.Collections.Generic;
using System.Text;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Controls.Common.Search
{
    /// <summary>
    /// The text form of searches kept as recent searches and favourites: a preamble naming the search type and the format version
    /// ("IS2:" direct search, "IX2:" index data search), then key=value pairs each closed by ':'. '\', '=' and ':' inside keys and values are escaped by '\'.
    /// </summary>
    public static class SearchStringHelper
    {
        public const char PAIR_DELIMITER = ':';
        public const char KEY_VALUE_DELIMITER = '=';
        private const char ESCAPE = '\\';

        public static string GetSearchStringPreamble(SearchType searchType)
        {
            string prefix;
            switch (searchType)
            {
                case SearchType.DirectSearch:
                    prefix = "IS";
                    break;
                case SearchType.IndexDataSearch:
                    prefix = "IX";
                    break;
                default:
                    throw new ArgumentException("No search string format for search type " + searchType, nameof(searchType));
            }
            return prefix + (int)SearchStringVersion.Two + PAIR_DELIMITER;
        }

        public static string GetKeyValueSearchString(string key, string value)
        {
            return Escape(key) + KEY_VALUE_DELIMITER + Escape(value ?? string.Empty) + PAIR_DELIMITER;
        }

        /// <summary>
        /// Reads the key=value pairs of a search string of the given type (in their order; a key may occur more than once).
        /// </summary>
        /// <exception cref="FormatException">the string is no search string of that type</exception>
        public static List<KeyValuePair<string, string>> ParseSearchString(string searchString, SearchType searchType)
        {
            var preamble = GetSearchStringPreamble(searchType);
            if (searchString == null || !searchString.StartsWith(preamble, StringComparison.Ordinal))
            {
                throw new FormatException("The search string does not start with " + preamble);
            }

            var pairs = new List<KeyValuePair<string, string>>();
            var key = new StringBuilder();
            var value = new StringBuilder();
            var current = key;
            var hasPair = false;
            for (var i = preamble.Length; i < searchString.Length; i++)
            {
                var c = searchString[i];
                if (c == ESCAPE && i + 1 < searchString.Length)
                {
                    current.Append(searchString[++i]);
                    hasPair = true;
                }
                else if (c == KEY_VALUE_DELIMITER && current == key)
                {
                    current = value;
                    hasPair = true;
                }
                else if (c == PAIR_DELIMITER)
                {
                    pairs.Add(new KeyValuePair<string, string>(key.ToString(), value.ToString()));
                    key.Clear();
                    value.Clear();
                    current = key;
                    hasPair = false;
                }
                else
                {
                    current.Append(c);
                    hasPair = true;
                }
            }
            // the delimiter after the last pair may be missing
            if (hasPair)
            {
                pairs.Add(new KeyValuePair<string, string>(key.ToString(), value.ToString()));
            }

            return pairs;
        }

        private static string Escape(string text)
        {
            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                if (c == ESCAPE || c == KEY_VALUE_DELIMITER || c == PAIR_DELIMITER)
                {
                    builder.Append(ESCAPE);
                }
                builder.Append(c);
            }
            return builder.ToString();
        }
    }
}
