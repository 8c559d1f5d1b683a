namespace Obsalin.NETClient.Options.Common.Converter
{
    using System.Collections.Generic;

    using Obsalin.NETClient.Common.Interfaces.Settings;

    /// <summary>
    /// Converts the UI settings option (JSON) into a list of <see cref="ISetting"/> and back.
    /// </summary>
    public class UISettingsOptionConverter : JsonOptionConverter<IList<ISetting>>
    {
    }
}
