/*
 * Holds the criteria of an index data search and turns them into a saved search string and back.
 * GetSearchString writes every property as a key/value pair named after the property through
 * SearchStringHelper, and LoadFromSearchString reads the pairs back, so the property names are the
 * keys of saved searches. Numbers use the invariant culture, enums their names, date ranges a
 * from-until pair and index line values an escaped list. Values that fail to parse fall back to
 * the constructor's defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Search;

namespace Obsalin.NETClient.Controls.Common.Search
{
    /// <summary>
    /// An index data search as it is kept: the mask and the values of its fields, the texts, dates, entry type, filer and notes searched for, and how the criteria join.
    /// Dates are kept as "from-until" (yyyyMMdd, either side may be empty), index line values as "lineId=value," each.
    /// </summary>
    public class IndexDataSearch : ISearchModel
    {
        private const char DATE_DELIMITER = '-';
        private const char LINE_DELIMITER = ',';
        private const char LINE_VALUE_DELIMITER = '=';

        public IndexDataSearch()
        {
            // Defaults are -1 for mask and sord type id, NotDefined for the kinds and And as
            // search mode; LoadFromSearchString restores these same values when a stored one can't
            // be parsed.
            DocMaskId = -1;
            SordTypeId = -1;
            ObjectType = IXObjectType.NotDefined;
            NoteType = IXNoteType.NotDefined;
            SearchMode = IXSearchMode.And;
            // Starts empty rather than null, so lines can be added without a check.
            IndexLineValues = new Dictionary<int, string>();
        }

        /// <exception cref="FormatException">the string is no index data search string</exception>
        public IndexDataSearch(string searchString) : this()
        {
            // Loading after the default constructor means keys missing from the string keep their
            // defaults.
            LoadFromSearchString(searchString);
        }

        public SearchType SearchType
        {
            get { return SearchType.IndexDataSearch; }
        }

        public int DocMaskId { get; set; }

        public string FullText { get; set; }

        public string ShortName { get; set; }

        public Tuple<DateTime?, DateTime?> DocumentDate { get; set; }

        public Tuple<DateTime?, DateTime?> FilingDate { get; set; }

        public Dictionary<int, string> IndexLineValues { get; set; }

        public string AdditionalText { get; set; }

        public IXObjectType ObjectType { get; set; }

        public int SordTypeId { get; set; }

        public string FiledBy { get; set; }

        public Tuple<DateTime?, DateTime?> ExpiryDate { get; set; }

        public string FileName { get; set; }

        public string NotesText { get; set; }

        public IXNoteType NoteType { get; set; }

        public IXSearchMode SearchMode { get; set; }

        public bool SearchOnlyInCurrentlySelectedDirectory { get; set; }

        public string GetSearchString()
        {
            // The preamble is written first, and ParseSearchString is given the same SearchType
            // when the string is read back.
            var builder = new StringBuilder(SearchStringHelper.GetSearchStringPreamble(SearchType));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(DocMaskId), DocMaskId.ToString(CultureInfo.InvariantCulture)));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(FullText), FullText));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(ShortName), ShortName));
            // Date ranges and index lines are flattened by FormatDates and FormatIndexLineValues;
            // an empty range is written as an empty value.
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(DocumentDate), FormatDates(DocumentDate)));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(FilingDate), FormatDates(FilingDate)));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(IndexLineValues), FormatIndexLineValues(IndexLineValues)));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(AdditionalText), AdditionalText));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(ObjectType), ObjectType.ToString()));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(SordTypeId), SordTypeId.ToString(CultureInfo.InvariantCulture)));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(FiledBy), FiledBy));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(ExpiryDate), FormatDates(ExpiryDate)));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(FileName), FileName));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(NotesText), NotesText));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(NoteType), NoteType.ToString()));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(SearchMode), SearchMode.ToString()));
            builder.Append(SearchStringHelper.GetKeyValueSearchString(nameof(SearchOnlyInCurrentlySelectedDirectory), SearchOnlyInCurrentlySelectedDirectory.ToString(CultureInfo.InvariantCulture)));
            return builder.ToString();
        }

        public void LoadFromSearchString(string searchString)
        {
            foreach (var pair in SearchStringHelper.ParseSearchString(searchString, SearchType))
            {
                // An empty value is read as null, so empty and unset texts load the same.
                var value = string.IsNullOrEmpty(pair.Value) ? null : pair.Value;
                int number;
                bool flag;
                IXObjectType objectType;
                IXNoteType noteType;
                IXSearchMode searchMode;
                // Unknown keys are ignored and keys absent from the string leave the property as
                // it was; renaming a property changes its key, so strings saved before would no
                // longer fill it.
                switch (pair.Key)
                {
                    case nameof(DocMaskId):
                        DocMaskId = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : -1;
                        break;
                    case nameof(FullText):
                        FullText = value;
                        break;
                    case nameof(ShortName):
                        ShortName = value;
                        break;
                    case nameof(DocumentDate):
                        DocumentDate = ParseDates(value);
                        break;
                    case nameof(FilingDate):
                        FilingDate = ParseDates(value);
                        break;
                    case nameof(IndexLineValues):
                        IndexLineValues = ParseIndexLineValues(value);
                        break;
                    case nameof(AdditionalText):
                        AdditionalText = value;
                        break;
                    case nameof(ObjectType):
                        // Enum.TryParse is case-sensitive here and also accepts a number; null or
                        // anything else gives NotDefined.
                        ObjectType = Enum.TryParse(value, out objectType) ? objectType : IXObjectType.NotDefined;
                        break;
                    case nameof(SordTypeId):
                        SordTypeId = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : -1;
                        break;
                    case nameof(FiledBy):
                        FiledBy = value;
                        break;
                    case nameof(ExpiryDate):
                        ExpiryDate = ParseDates(value);
                        break;
                    case nameof(FileName):
                        FileName = value;
                        break;
                    case nameof(NotesText):
                        NotesText = value;
                        break;
                    case nameof(NoteType):
                        NoteType = Enum.TryParse(value, out noteType) ? noteType : IXNoteType.NotDefined;
                        break;
                    case nameof(SearchMode):
                        SearchMode = Enum.TryParse(value, out searchMode) ? searchMode : IXSearchMode.And;
                        break;
                    case nameof(SearchOnlyInCurrentlySelectedDirectory):
                        // Anything but a parseable true reads as false.
                        SearchOnlyInCurrentlySelectedDirectory = bool.TryParse(value, out flag) && flag;
                        break;
                }
            }
        }

        private static string FormatDates(Tuple<DateTime?, DateTime?> dates)
        {
            // A null tuple, or one with both ends null, writes nothing rather than a lone "-".
            if (dates == null || (!dates.Item1.HasValue && !dates.Item2.HasValue))
            {
                return string.Empty;
            }

            Func<DateTime?, string> format = d => d.HasValue ? d.Value.ToString(DateTimeHelper.SEARCH_STRING_DATE_FORMAT, CultureInfo.InvariantCulture) : string.Empty;
            // A range with only a start gives the formatted start followed by "-" and nothing, so
            // an empty side marks an open end.
            return format(dates.Item1) + DATE_DELIMITER + format(dates.Item2);
        }

        private static Tuple<DateTime?, DateTime?> ParseDates(string text)
        {
            // Exactly two parts are needed: null text, a string without '-' or one with two '-'
            // all give null.
            var parts = text?.Split(DATE_DELIMITER);
            if (parts == null || parts.Length != 2)
            {
                return null;
            }

            DateTime? from, until;
            var hasFrom = DateTimeHelper.TryParseFromSearchString(parts[0], out from);
            var hasUntil = DateTimeHelper.TryParseFromSearchString(parts[1], out until);
            // If neither side parses, the range is null, as for text that was never written by
            // FormatDates.
            return hasFrom || hasUntil ? new Tuple<DateTime?, DateTime?>(from, until) : null;
        }

        private static string FormatIndexLineValues(Dictionary<int, string> values)
        {
            var builder = new StringBuilder();
            // Null or empty values are skipped, so they are absent from the dictionary after
            // loading.
            foreach (var value in (values ?? new Dictionary<int, string>()).Where(v => !string.IsNullOrEmpty(v.Value)))
            {
                // Backslashes are doubled before commas are escaped, so a value's own backslash
                // can't pass for an escape; for example {3: "a,b"} gives "3=a\,b,". Every entry
                // ends with a comma.
                builder.Append(value.Key.ToString(CultureInfo.InvariantCulture)).Append(LINE_VALUE_DELIMITER)
                       .Append(value.Value.Replace("\\", "\\\\").Replace(LINE_DELIMITER.ToString(), "\\" + LINE_DELIMITER)).Append(LINE_DELIMITER);
            }
            return builder.ToString();
        }

        private static Dictionary<int, string> ParseIndexLineValues(string text)
        {
            var values = new Dictionary<int, string>();
            if (string.IsNullOrEmpty(text))
            {
                return values;
            }

            var entry = new StringBuilder();
            // The loop runs one step past the end so the last entry is flushed even without a
            // trailing comma; "3=a\,b,7=x" reads as {3: "a,b", 7: "x"}.
            for (var i = 0; i <= text.Length; i++)
            {
                // A backslash takes the next character literally, so "\," stays in the value and
                // "\\" becomes one backslash; a backslash as the very last character is kept as an
                // ordinary one.
                if (i < text.Length && text[i] == '\\' && i + 1 < text.Length)
                {
                    entry.Append(text[++i]);
                    continue;
                }
                if (i < text.Length && text[i] != LINE_DELIMITER)
                {
                    entry.Append(text[i]);
                    continue;
                }

                // Reached on an unescaped comma or at the end; the collected entry is split at its
                // first '=', so a value may itself contain '='.
                var item = entry.ToString();
                entry.Clear();
                var delimiter = item.IndexOf(LINE_VALUE_DELIMITER);
                int lineId;
                // Entries with no '=', an '=' in first place or a non-integer id are dropped, as
                // is the empty entry after the trailing comma.
                if (delimiter > 0 && int.TryParse(item.Substring(0, delimiter), NumberStyles.Integer, CultureInfo.InvariantCulture, out lineId))
                {
                    // A repeated line id keeps the last value.
                    values[lineId] = item.Substring(delimiter + 1);
                }
            }
            return values;
        }
    }
}
