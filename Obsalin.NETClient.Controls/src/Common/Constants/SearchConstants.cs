/*
 * String constants for serialising recent and favourite searches: two-letter type prefixes,
 * separators, format strings, regexes that parse what those formats produce, and the field keys
 * used inside the strings. The version-1 separators sit beside the current ones, and
 * CURRENT_SEARCH_STRING_VERSION is Two.
 */
namespace Obsalin.NETClient.Controls.Common.Constants
{
  public static class SearchConstants
  {
    /// <summary>
    /// These are the only prefixes that RECENT_SEARCH_PREAMBLE_PATTERN and
    /// FAVORITE_SEARCH_PREAMBLE_PATTERN accept.
    /// </summary>
    public const string I_SEARCH_PREFIX = "IS";
    public const string INDEX_DATA_SEARCH_PREFIX = "IX";

    /// <summary>
    /// SEARCH_SUGGESTION_SEPARATOR holds the same string as this version-1 separator.
    /// </summary>
    public const string RECENT_SEARCHES_VALUE_SEPARATOR_VERSION_1 = "#...#";
    public const string RECENT_SEARCH_VALUE_SEPARATOR_VERSION_1 = "¶";
    public const string RECENT_SEARCH_VALUE_SEPARATOR = ";";
    public const string RECENT_SEARCH_KEY_VALUE_SEPARATOR = ":";
    public const string RECENT_SEARCH_LIST_VALUE_SEPARATOR = ",";
    public const string FAVORITE_SEARCH_STRING_START = "Favorite";
    /// <summary>
    /// Formatting key FullText with value abc gives FullText:"abc"; and repeated segments of that
    /// form match the key-value pattern, which captures key and value; keys may not contain a
    /// semicolon, colon or quote.
    /// </summary>
    public const string RECENT_SEARCH_KEY_VALUE_FORMAT = "{0}:\"{1}\";";
    /// <summary>
    /// The list form quotes the key too, for example "a":"b", and ends each pair with a comma,
    /// which the list pattern expects.
    /// </summary>
    public const string RECENT_SEARCH_LIST_VALUE_FORMAT = "\"{0}\":\"{1}\",";
    public const string RECENT_SEARCH_STRING_KEY_VALUE_PATTERN = "^(?:([^;:\"]+):\"(.*?)\";)*$";
    public const string RECENT_SEARCH_STRING_LIST_KEY_VALUE_PATTERN = "^(?:\"(.+?)\":\"(.*?)\",)*$";
    /// <summary>
    /// Not anchored; for example IS;3;FullText:"abc"; gives the groups IS, 3 and FullText:"abc";.
    /// </summary>
    public const string RECENT_SEARCH_PREAMBLE_PATTERN = "(IS|IX);([0-9]+);(.*)";
    /// <summary>
    /// Anchored form: Favorite:"name"; followed by a recent-search preamble, where group 1 is the
    /// name and group 2 is the whole preamble part.
    /// </summary>
    public const string FAVORITE_SEARCH_PREAMBLE_PATTERN = "^Favorite:\"(.*?)\";((IS|IX);([0-9]+);(.*)(?:.)*)$";

    public const string OBJECT_TYPE_ALL_DOCUMENTS_VERSION_1 = "documents";
    public const string OBJECT_TYPE_ALL_FOLDERS_VERSION_1 = "folders";
    public const string OBJECT_TYPE_ALL_FOLDERS_AND_APP_DOCS_VERSION_1 = "appDocumentsAndFolders";

    public const string SEARCH_SUGGESTION_SEPARATOR = "#...#";

    public const string SEARCH_TERM_SEARCH_STRING_KEY = "SearchTerm";
    public const string SEARCH_FILTER_LIST_SEARCH_TERM = "SearchFilterList";
    public const string IS_OUTLOOK_INSTANT_SEARCH_ACTIVATED_SEARCH_STRING_KEY = "isOutlookInstantSearchActivated";
    public const string DOC_MASK_ID_SEARCH_STRING_KEY = "DocMaskId";
    public const string FULL_TEXT_SEARCH_STRING_KEY = "FullText";
    public const string SHORT_NAME_SEARCH_STRING_KEY = "ShortName";
    public const string DOCUMENT_DATE_SEARCH_STRING_KEY = "DocumentDate";
    public const string FILING_DATE_SEARCH_STRING_KEY = "FilingDate";
    public const string INDEX_LINE_VALUES_SEARCH_STRING_KEY = "IndexLineValues";
    public const string ADDITIONAL_TEXT_SEARCH_STRING_KEY = "AdditionalText";
    public const string OBJECT_TYPE_SEARCH_STRING_KEY = "ObjectType";
    public const string SORD_TYPE_ID_SEARCH_STRING_KEY = "SordTypeId";
    public const string FILED_BY_SEARCH_STRING_KEY = "FiledBy";
    public const string EXPIRY_DATE_SEARCH_STRING_KEY = "ExpiryDate";
    public const string FILE_NAME_SEARCH_STRING_KEY = "FileName";
    public const string NOTES_TEXT_SEARCH_STRING_KEY = "NotesText";
    public const string NOTE_TYPE_SEARCH_STRING_KEY = "NoteType";
    public const string SEARCH_MODE_SEARCH_STRING_KEY = "SearchMode";

    public const SearchStringVersion CURRENT_SEARCH_STRING_VERSION = (SearchStringVersion.Two);
  }
}
