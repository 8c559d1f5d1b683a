namespace Obsalin.NETClient.Options.Common.Converter
{
    using System.Collections.Generic;

    using Obsalin.NETClient.Common.Helpers.Archive;

    /// <summary>
    /// Converts the archive views option (a JSON list) into a list of <see cref="ArchiveView"/> and back.
    /// </summary>
    public class ArchiveViewsOptionConverter : JsonOptionConverter<IList<ArchiveView>>
    {
    }
}
