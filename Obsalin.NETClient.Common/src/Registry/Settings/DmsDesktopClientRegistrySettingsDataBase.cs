using Obsalin.NETClient.Common.Extensions;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Obsalin.NETClient.Common.Registry.Settings
{
  /// <summary>
  /// Static class for reading and writing dms desktop client application settings from windows registry.
  /// </summary>
  public static class DmsDesktopClientRegistrySettingsDataBase
  {
    /// <summary>
    /// True if and only if the solution module position ist already set (for example after first time snapping).
    /// </summary>
    public static bool IsSolutionModulePositionSet
    {
      get
      {
        //Value to return whether solution module position is already set; standard is "false":
        bool returnValue = false;

        //Open the registry key
        //OBSALIN Digital/ELOoutl/Optionen
        //and execute following code only if it exists.
        using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\OBSALIN Digital\ELOoutl\Options"))
        {
          //Check whether the read registry key could be opened or not; if yes then read following values: 
          if (registryKey != null)
          {
            //Get the value of following registry key, which contains the attribute whether solution module position is already set:
            //IsSolutionModulePositionSet
            //Catch and log every impossible exception.
            try
            {
              //Read the attribute IsSolutionModulePositionSet.
              string isSolModPositionSetString = registryKey.GetValue("IsSolutionModulePositionSet") as string;


              //If the above string is not equal to null or empty then do following:
              if (string.IsNullOrEmpty(isSolModPositionSetString) == false)
              {
                //Try parsing the value to a boolean value (can fail because of wrong string in registry, then return false as standard value);
                //variable will contain value true or false (if false already set to standard value).
                bool.TryParse(isSolModPositionSetString, out returnValue);
              }
            }
            catch (Exception ex)
            {
              typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"While loading configuration if solution module position is already set an error has occured.", ex);
            }
          }
        }

        //Return the value whether solution module position is already set or not.
        return returnValue;
      }

      set
      {
        //Open or create the registry key
        //OBSALIN Digital/ELOoutl/Optionen
        //and execute following code.
        using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\OBSALIN Digital\ELOoutl\Options", true))
        {
          //Check whether the read registry key could be opened or not; if yes then write following values: 
          if (registryKey != null)
          {
            //Catch and log every impossible exception.
            try
            {
              //Write or create and then write the attribute IsSolutionModulePositionSet with value of parameter value.
              registryKey.SetValue("IsSolutionModulePositionSet", value);
            }
            catch (Exception ex)
            {
              typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"While saving configuration if solution module position is already set an error has occured.", ex);
            }
          }
        }
      }
    }


    /// <summary>
    /// Can be 'true', 'false' or 'null' (not defined).
    /// If true office documents preview should be showed in ecm data set browser webbrowser or if false in word, excel or powerpoint.
    /// Or not defined if null.
    /// </summary>
    public static bool? ShowOfficeDocumentPreviewInWebBrowser
    {
      get
      {
        //Value to return shows office documents preview in webbrowser (true) or in respective office application (false) or not defined if null:
        bool? returnValue = null;

        //Open the registry key
        //OBSALIN Digital/ELOoutl/Optionen/Preview
        //and execute following code only if it exists.
        using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\OBSALIN Digital\ELOoutl\Options\Preview"))
        {
          //Check whether the read registry key could be opened or not; if yes then read following values: 
          if (registryKey != null)
          {
            //Get the value of following registry key, which contains the attribute of office documents preview handling:
            //ShowOfficeDocumentsPreviewInWebbrowser
            //Catch and log every impossible exception.
            try
            {
              //Read the attribute ShowOfficeDocumentsPreviewInWebbrowser.
              string showInWebbrowserString = registryKey.GetValue("ShowOfficeDocumentsPreviewInWebbrowser") as string;


              //If value is equal to 1 then show office documents preview in webbrowser (set value true); 
              //otherwise show office documents preview in respective office applications (set value false).
              if (showInWebbrowserString == "1")
              {
                returnValue = true;
              }
              else
              {
                returnValue = false;
              }
            }
            catch (Exception ex)
            {
              typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"While loading configuration if office document preview should be showed in webbrowser an error has occured.", ex);
            }
          }
        }

        //Return the value whether office documents previews should be shown in webbrowser (value true) or
        //in office applications (value false) or not defined when null.
        return returnValue;
      }
    }


    /// <summary>
    /// True if the editing of server profiles is allowed, else false.
    /// </summary>
    public static bool CanEditServerProfiles
    {
      get
      {
        //Value to return whether editing server profiles is allowed (true) or not (false), no value means allowed:
        bool returnValue = true;

        //Open the registry key
        //OBSALIN Digital/ELOoutl/Optionen
        //and execute following code only if it exists.
        using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\OBSALIN Digital\ELOoutl\Options"))
        {
          //Check whether the read registry key could be opened or not; if yes then read following values: 
          if (registryKey != null)
          {
            //Get the value of following registry key, which contains the attribute of editing server profiles allowed (true) or not (false):
            //CanEditServerProfiles
            //Catch and log every impossible exception.
            try
            {
              //Read the value whether editing server profiles is allowed (true)
              string canEditServerProfilesString = registryKey.GetValue("CanEditServerProfiles") as string;


              //If value is equal to 0 then editing of server profiles is not allowed (returnValue => false);
              //otherwise it is allowed (returnValue => true).
              if (canEditServerProfilesString == "0")
              {
                returnValue = false;
              }
            }
            catch (Exception ex)
            {
              typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"While loading configuration if editing server profiles is allowed an error occured.", ex);
            }
          }
        }

        //Return the value whether editing server profiles is allowed (true) or not (false), no value means allowed.
        return returnValue;
      }
    }


    /// <summary>
    /// Position of main task pane in office applications (Word, Excel, Powerpoint); it's possible to show the OBSALIN task pane on
    /// the right, top, left or bottom site inside the office applications.
    /// </summary>
    public static Dock PositionOfMainTaskPaneInOffice
    {
      get
      {
        //Get the string value from registry of value MainTaskPaneLocation in path
        //HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OfficeUI
        //If the registry value doesn't exist then return "Right" as standard value.
        string valueAsString = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OfficeUI", "MainTaskPaneLocation", "Right") as string;
        Dock returnValue = Dock.Right;

        //Catch and log any impossible error.
        try
        {
          //If the value as string isn't null or empty then do following:
          if (string.IsNullOrEmpty(valueAsString) == false)
          {
            //Parse the string representation of the enumeration member in enum Dock 
            //(possible members: 'Left', 'Top', 'Right' and 'Bottom' / case sensitive).
            returnValue = (Dock)Enum.Parse(typeof(Dock), valueAsString);
          }
        }
        catch (Exception ex)
        {
          typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"While loading position of main task pane in office application an error has occured.", ex);
        }

        //Return the read value of position of main task pane in office application as dock member.
        return returnValue;
      }
    }


    /// <summary>
    /// Returns the last selected language.
    /// </summary>
    public static CultureInfo LastSelectedLanguageInDmsDesktopClient
    {
      get
      {
        //CultureInfo from registry value:
        CultureInfo cultureInfoFromRegistry = null;

        //Open the registry key
        //OBSALIN Digital/ELOoutl
        //and execute following code only if it exists.
        using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\OBSALIN Digital\ELOoutl"))
        {
          //Check whether the read registry key could be opened or not; if yes then read following values: 
          if (registryKey != null)
          {
            //Get the value of follwing registy key; which contains the culture info as string value:
            //Language
            //If the culture info can't be created, the error is logged and null is returned.
            try
            {
              //Read string value.
              string languageAsString = registryKey.GetValue("Language") as string;


              //Assign cultures info from that string to the languageFromRegistry variable.
              cultureInfoFromRegistry = new CultureInfo(languageAsString);
            }
            catch (Exception ex)
            {
              typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"Loading last selected language, by reading value of registry key language, failed.", ex);
            }
          }
        }

        //Return the culture info read from registry key.
        return cultureInfoFromRegistry;
      }
    }


    /// <summary>
    /// Gets or sets the height of navigation bar in outlook mail module in registry.
    /// </summary>
    public static int HeightOfNavigationBarInOutlookMailModule
    {
      get
      {
        //Read value.
        object registryValue = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI", "HeightOfNavigationBarInOutlookMailModule", 450);


        //Value to return.
        //If it's not an integer then return standard value 450.
        if (!(registryValue is Int32)) { return 450; }


        //Convert the determined reference of type object to reference of type System.Int32.
        return (Int32)registryValue;
      }

      set
      {
        //Write value.
        Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI", "HeightOfNavigationBarInOutlookMailModule", value);
      }
    }


    /// <summary>
    /// Gets or sets the height of navigation bar in outlook solution module in registry;
    /// </summary>
    public static int HeightOfNavigationBarInOutlookSolutionModule
    {
      get
      {
        //Read value; standard value is 725.
        object registryValue = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI", "HeightOfNavigationBarInOutlookSolutionModule", 725);


        //Value to return.
        //If it's not an integer then return standard value 725.
        if (!(registryValue is Int32)) { return 725; }


        //Convert the determined reference of type object to reference of type System.Int32.
        return (Int32)registryValue;
      }

      set
      {
        //Write value.
        Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\OBSALIN Digital\ELOoutl\Options\OutlookUI", "HeightOfNavigationBarInOutlookSolutionModule", value);
      }
    }


    /// <summary>
    /// Gets a bool value indicating whether a launch LaunchUriAsync for a ECD path should be started with the default application
    /// or with internet explorer extern from Obsalin.NETClient.Common.Helpers.WebHelper.LaunchUriAsync.
    /// </summary>
    public static bool OpenECDLinkWithExternalApplication
    {
      get
      {
        //The value to return;
        bool returnValue = true;


        //Open the registry key
        //OBSALIN Digital/ELOoutl/Optionen
        //and execute following code only if it exists.
        using (RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\OBSALIN Digital\ELOoutl\Options"))
        {
          //Check whether the read registry key could be opened or not; if yes then read following values: 
          if (registryKey != null)
          {
            //Catch and log errors.
            try
            {
              //Get the value of following registry key
              string openECDLinkWithExternalAppAsString = registryKey.GetValue("OpenECDLinkWithExternalApplication") as string;

              //Set the returnValue to false if the value is set to false or 0: default is true.
              returnValue = !(string.Equals(openECDLinkWithExternalAppAsString, "0", StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(openECDLinkWithExternalAppAsString, "false", StringComparison.InvariantCultureIgnoreCase));
            }
            catch (Exception ex)
            {
              typeof(DmsDesktopClientRegistrySettingsDataBase).LogError(@"While loading configuration if office document preview should be showed in webbrowser an error has occured.", ex);
            }
          }
        }

        //Return the value whether ECD links should be opened with the external application.
        return returnValue;
      }
    }
  }
}
