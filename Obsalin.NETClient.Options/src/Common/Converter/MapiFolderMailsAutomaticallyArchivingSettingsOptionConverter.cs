namespace Obsalin.NETClient.Options.Common.Converter
{
    using System.Collections.Generic;

    using Obsalin.NETClient.Common.Helpers.Outlook;

    /// <summary>
    /// Converts the settings of the automatically archived MAPI folders (JSON) into their list and back.
    /// </summary>
    public class MapiFolderMailsAutomaticallyArchivingSettingsOptionConverter : JsonOptionConverter<List<MapiFolderAutomaticallyMailsArchivingSettingsMetaData>>
    {
    }
}
