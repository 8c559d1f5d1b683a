namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Kind of the values of an index line (DocMaskLine.type) as the search reads it; where <see cref="DataDefType"/> names the same kind, the value is the same.
    /// </summary>
    public enum DocMaskLineType
    {
        TEXT = DataDefType.DD_ALPHA,
        DATE = DataDefType.DD_DATE,
        NUMBER = DataDefType.DD_NUMBER,
        DECIMAL = DataDefType.DD_NUM_PLACES_2,
        WORDLIST = DataDefType.DD_ENUM,
        TABLE = 13,
        AUTOINCREMENT = 14,
        GUID = 15,
        FULL_TEXT_PLAIN = 16,
        FULL_TEXT_XML = 17,
        CURRENCY = 18,
        MONEY = 19,
        EXPRESSION = 20,
        CURRENCY_CONVERSION = 21
    }
}
