namespace Obsalin.NETClient.Options.Common.Converter
{
    using System.Collections.Generic;

    /// <summary>
    /// Converts an option holding search strings (recent searches, favorites; a JSON list) into a list of strings and back.
    /// </summary>
    public class SearchStringOptionConverter : JsonOptionConverter<IList<string>>
    {
    }
}
