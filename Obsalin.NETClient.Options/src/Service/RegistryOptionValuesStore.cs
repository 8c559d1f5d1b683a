using System.Collections.Generic;
using Microsoft.Win32;
using Obsalin.NETClient.Common.Interfaces.Options;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// Keeps option values in the registry of the current Windows user (HKCU).
    /// A key with a path (e.g. Software\...\Options\OfficeUI\MainTaskPaneLocation) names its own registry key and value;
    /// any other key is a value below the application's Options key.
    /// The values of the current user's table are kept in that key, those of other tables in a sub key named after the table's id.
    /// </summary>
    internal class RegistryOptionValuesStore : IOptionValuesStore
    {
        private readonly string _optionsRegistryKey;
        private readonly int? _currentUserId;

        public RegistryOptionValuesStore(string applicationMainRootRegistryKey, int? currentUserId)
        {
            _optionsRegistryKey = applicationMainRootRegistryKey.TrimEnd('\\') + @"\Options";
            _currentUserId = currentUserId;
        }

        public IDictionary<string, string> Read(IOptionValuesTable table, IEnumerable<string> optionKeys)
        {
            var result = new Dictionary<string, string>();
            foreach (var optionKey in optionKeys)
            {
                string subKey, valueName;
                GetLocation(table, optionKey, out subKey, out valueName);
                using (var registryKey = Registry.CurrentUser.OpenSubKey(subKey))
                {
                    var value = registryKey?.GetValue(valueName);
                    if (value != null)
                        result[optionKey] = value.ToString();
                }
            }
            return result;
        }

        public void Write(IOptionValuesTable table, IDictionary<string, string> values)
        {
            foreach (var pair in values)
            {
                string subKey, valueName;
                GetLocation(table, pair.Key, out subKey, out valueName);
                if (pair.Value == null)
                {
                    using (var registryKey = Registry.CurrentUser.OpenSubKey(subKey, true))
                        registryKey?.DeleteValue(valueName, false);
                }
                else
                {
                    using (var registryKey = Registry.CurrentUser.CreateSubKey(subKey))
                        registryKey.SetValue(valueName, pair.Value);
                }
            }
        }

        private void GetLocation(IOptionValuesTable table, string optionKey, out string subKey, out string valueName)
        {
            var i = optionKey.LastIndexOf('\\');
            subKey = i < 0 ? _optionsRegistryKey : optionKey.Substring(0, i);
            valueName = i < 0 ? optionKey : optionKey.Substring(i + 1);
            if (table.UserOptGroupId != _currentUserId)
                subKey += @"\" + table.UserOptGroupId;
        }
    }
}
