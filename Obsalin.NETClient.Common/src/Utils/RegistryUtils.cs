using System;

namespace Obsalin.NETClient.Common.Utils
{
  /// <summary>
  /// Helper methods for registry values and what the registry tells about installed applications.
  /// </summary>
  public static class RegistryUtils
  {
    /// <summary>
    /// Reads an int value under the given key, first from the machine, then from the user; the default if neither holds it as a number.
    /// </summary>
    public static int GetMachineOrUserInt(string registryKey, string valueName, int defaultValue)
    {
      foreach (var hive in new[] { Microsoft.Win32.Registry.LocalMachine, Microsoft.Win32.Registry.CurrentUser })
      {
        using (var key = hive.OpenSubKey(registryKey))
        {
          var value = key?.GetValue(valueName);
          if (value == null)
            continue;

          try
          {
            return Convert.ToInt32(value);
          }
          catch (Exception)
          {
          }
        }
      }

      return defaultValue;
    }

    /// <summary>
    /// Tells whether an application registers the given programmatic id (e.g. "Excel.Application") with a class id.
    /// </summary>
    public static bool IsApplicationInstalledWithProgID(string progId)
    {
      if (string.IsNullOrEmpty(progId))
        return false;

      using (var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(progId + @"\CLSID"))
      {
        return !string.IsNullOrEmpty(key?.GetValue(null) as string);
      }
    }
  }
}
