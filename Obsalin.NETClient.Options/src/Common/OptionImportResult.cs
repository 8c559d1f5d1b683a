/*
 * Holds the result of an options import with read-only properties: application type and version,
 * an optional office version, and the imported values as strings keyed by option. The two shorter
 * constructors delegate to the full one and pass null for the fields they omit. The dictionary
 * reference is stored as given, not copied.
 */
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// Result of an options import
    /// </summary>
  public class OptionImportResult
  {
      public OptionImportResult(string appVersion, IDictionary<ObsalinOptions, string> importedOptions) : this(null,appVersion, importedOptions, null)
        {
      }

    public OptionImportResult(string appType, string appVersion, IDictionary<ObsalinOptions, string> importedOptions) : this(appType, appVersion, importedOptions, null)
        {
      }

    public OptionImportResult(string appType, string appVersion, IDictionary<ObsalinOptions, string> importedOptions, string officeVersion)
    {
      AppType = appType;
      AppVersion = appVersion;
      ImportedOptions = importedOptions;
      OfficeVersion = officeVersion;
    }

    public string AppType { get; private set; }
    public string AppVersion { get; private set; }
    public IDictionary<ObsalinOptions, string> ImportedOptions { get; private set; }
    public string OfficeVersion { get; private set; }
  }
}
