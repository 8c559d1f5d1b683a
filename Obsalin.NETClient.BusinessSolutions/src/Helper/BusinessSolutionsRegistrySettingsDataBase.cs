using Obsalin.NETClient.Common.Extensions;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.BusinessSolutions.Helper
{
    /// <summary>
    /// A class which provides access to the registry settings of business solutions.
    /// </summary>
    public static class BusinessSolutionsRegistrySettingsDataBase
    {
        /// <summary>
        /// The registry name of last connected archives.
        /// </summary>
        public const string LAST_CONNECTED_ARCHIVES_REG_NAME = "LastConnectedArchives";

        /// <summary>
        /// The registry name of the number of archives to include
        /// </summary>
        public const string NUMBER_OF_ARCHIVES_TO_INCLUDE_REG_NAME = "NumberOfArchivesToInclude";

        /// <summary>
        /// The registry name of last connected archive.
        /// </summary>
        public const string LAST_CONNECTED_ARCHIVE = "Last Connected Archive";

        /// <summary>
        /// Gets or sets the last connected archives.
        /// </summary>
        public static IList<string> LastConnectedArchives
        {
            get
            {
                string regValue = (Registry.GetValue("HKEY_CURRENT_USER\\Software\\OBSALIN Digital\\ELOoutl\\Options\\OutlookUI\\BusinessSolutions", LAST_CONNECTED_ARCHIVES_REG_NAME, true) as string) ?? "[]";
                var currentArchiveNames = new List<string>();
                try
                {
                    JArray archives = JArray.Parse(regValue);
                    if (archives == null || !archives.HasValues)
                    {
                        return null;
                    }

                    foreach (var archive in archives.Children())
                    {
                        string archiveName = archive.ToObject<string>();
                        if (!string.IsNullOrEmpty(archiveName))
                        {
                            currentArchiveNames.Add(archiveName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    typeof(BusinessSolutionsRegistrySettingsDataBase).LogError("An error occured when parsing last connected archives.", ex);
                }

                return currentArchiveNames;
            }

            set
            {
                string saveValue = "[]";
                if (value != null)
                {
                    saveValue = JArray.FromObject(value)?.ToString() ?? "[]";
                }

                Registry.SetValue("HKEY_CURRENT_USER\\Software\\OBSALIN Digital\\ELOoutl\\Options\\OutlookUI\\BusinessSolutions", LAST_CONNECTED_ARCHIVES_REG_NAME, saveValue);
            }
        }

        /// <summary>
        /// Gets or sets the number of archives to include
        /// </summary>
        public static int NumberOfArchivesToInclude
        {
            get
            {
                int? numberOfArchives = (int?)Registry.GetValue("HKEY_CURRENT_USER\\Software\\OBSALIN Digital\\ELOoutl\\Options\\OutlookUI\\BusinessSolutions", NUMBER_OF_ARCHIVES_TO_INCLUDE_REG_NAME, null);

                if (numberOfArchives == null || numberOfArchives < 0)
                {
                    NumberOfArchivesToInclude = 3;
                    numberOfArchives = 3;
                }

                if (numberOfArchives > 10)
                {
                    NumberOfArchivesToInclude = 10;
                    numberOfArchives = 10;
                }

                return (int)numberOfArchives;
            }

            private set
            {
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\OBSALIN Digital\\ELOoutl\\Options\\OutlookUI\\BusinessSolutions", NUMBER_OF_ARCHIVES_TO_INCLUDE_REG_NAME, value);
            }
        }

        /// <summary>
        /// Gets the names of last connected archives and archives from registry as <see cref="list"/>.
        /// </summary>
        /// <returns>An enumerable list of strings with archive names.</returns>
        public static IList<string> NameOfArchivesToInclude
        {
            get
            {
                // first add the last connected archives from registry
                int numberOfArchives = NumberOfArchivesToInclude;

                List<string> namesOfArchivesToInclude = new List<string>(numberOfArchives);

                var lastConnectedArchives = LastConnectedArchives;
                for (int archiveInnerIndex = 0; archiveInnerIndex < lastConnectedArchives?.Count && archiveInnerIndex < numberOfArchives; ++archiveInnerIndex)
                {
                    string archiveName = lastConnectedArchives[archiveInnerIndex];
                    namesOfArchivesToInclude.Add(archiveName);
                }

                if (namesOfArchivesToInclude.Count == 0 && numberOfArchives != 0)
                {
                    // if there were no last connected archives, then search for the last connected profile client wide
                    // so if the last connected profile was accessed via clients cfg file, it should also appear first in the result
                    string lastConnectedProfileName = GetLastConnectedProfileNameFromRegistry();
                    if (!string.IsNullOrEmpty(lastConnectedProfileName))
                    {
                        namesOfArchivesToInclude.Add(lastConnectedProfileName);
                    }
                }

                if (namesOfArchivesToInclude.Count < numberOfArchives)
                {
                    // now last archives are still not full loaded, so add more profile names from
                    // the profiles in registry
                    List<string> profileNames = GetProfileNamesFromRegistry();
                    foreach (string profileName in profileNames)
                    {
                        if (!namesOfArchivesToInclude.Contains(profileName))
                        {
                            namesOfArchivesToInclude.Add(profileName);
                        }

                        if (namesOfArchivesToInclude.Count == numberOfArchives)
                        {
                            break;
                        }
                    }
                }

                return namesOfArchivesToInclude;
            }
        }

        private static string GetLastConnectedProfileNameFromRegistry()
        {
            string lastConnectedProfileName = string.Empty;
            typeof(BusinessSolutionsRegistrySettingsDataBase).LogDebug("Getting last connected profile name from registry key Software\\OBSALIN Digital\\ELOoutl");
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\OBSALIN Digital\\ELOoutl"))
            {
                if (key == null)
                {
                    typeof(BusinessSolutionsRegistrySettingsDataBase).LogDebug("Registry key does not exist.");
                    return lastConnectedProfileName;
                }

                lastConnectedProfileName = key.GetValue(LAST_CONNECTED_ARCHIVE) as string;
            }

            return lastConnectedProfileName;
        }

        private static List<string> GetProfileNamesFromRegistry()
        {
            List<string> profileNames = new List<string>();
            using (RegistryKey urlsKey = Registry.CurrentUser.OpenSubKey("Software\\OBSALIN Digital\\ELOoutl\\URLS"))
            {
                if (urlsKey != null)
                {
                    string[] subKeyNames = urlsKey.GetSubKeyNames();
                    profileNames.AddRange(subKeyNames);
                }
            }

            return profileNames;
        }
    }
}
