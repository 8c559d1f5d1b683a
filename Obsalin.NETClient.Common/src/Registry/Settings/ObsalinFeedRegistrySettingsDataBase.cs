using Microsoft.Win32;

namespace Obsalin.NETClient.Common.Registry.Settings
{
  /// <summary>
  /// Registry settings database for OBSALIN feed.
  /// </summary>
  public static class ObsalinFeedRegistrySettingsDataBase
  {
    /// <summary>
    /// True for feed being shown.
    /// </summary>
    public static bool ShowObsalinFeed
    {
      get
      {
        //Get registry value; standard value is true.
        object regValueShowFeed = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI\ObsalinFeed", "ShowFeed", true);

        //The value is saved as string; parse it if possible.
        bool parsedShowFeed;
        if (regValueShowFeed is string && bool.TryParse((string)regValueShowFeed, out parsedShowFeed)) { return parsedShowFeed; }


        //If the value is bool then return the value, if not then default must be true.
        return regValueShowFeed is bool ? (bool)regValueShowFeed : true;
      }

      set
      {
        //Save bool registry value.
        Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI\ObsalinFeed", "ShowFeed", value);
      }
    }


    /// <summary>
    /// Width property for desired width of feedview.
    /// </summary>
    public static double? Width
    {
      get
      {
        //Get registry value; standard value is null.
        object regValueWidth = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI\ObsalinFeed", "Width", null);

        //The value is saved as string; parse it if possible.
        double parsedWidth;
        if (regValueWidth is string && double.TryParse((string)regValueWidth, out parsedWidth)) { return parsedWidth; }


        //If the value is double then return the value, if not then return 0.
        return regValueWidth is double ? (double)regValueWidth : 0;
      }

      set
      {
        //Clear the stored value when null.
        if (value == null)
        {
          using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\OBSALIN Digital\ELOoutl\Options\OutlookUI\ObsalinFeed", true))
          {
            if (key != null) { key.DeleteValue("Width", false); }
          }
          return;
        }

        //Save the value now as double.
        Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI\ObsalinFeed", "Width", value);
      }
    }
  }
}
