namespace Obsalin.NETClient.Options.Common.Converter
{
    using System.Collections.Generic;

    /// <summary>
    /// Converts the option of the visible search filters (a JSON list of filter names) into a list of names and back.
    /// </summary>
    public class VisibleISearchFiltersOptionConverter : JsonOptionConverter<IList<string>>
    {
    }
}
