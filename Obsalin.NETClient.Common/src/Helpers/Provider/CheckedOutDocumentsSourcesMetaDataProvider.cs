/*
 * Keeps an in-memory list of checked-out-document source descriptors loaded from the subkeys of
 * one root key under HKEY_CURRENT_USER, and keeps that list and the registry in step when sources
 * are saved or removed. The constructor checks that the root key exists, stores its path and fills
 * the cache through LoadCheckedOutDocumentsSourcesMetaDataFromRegistry; the getters then filter
 * the cache by descriptor type. The two single-source getters treat extra descriptors of their
 * type as stale and delete all but the last through RemoveSourceMetaData, which updates both cache
 * and registry. SaveSourceMetaData writes a descriptor under a subkey named after it and replaces
 * its cached copy by SourceId.
 */
using System;
using System.Collections.Generic;

using Microsoft.Win32;

using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Descriptor;
using Obsalin.NETClient.Common.Interfaces;
using System.Linq;

namespace Obsalin.NETClient.Common.Helpers.Provider
{
  using Registry = Microsoft.Win32.Registry;
  public class CheckedOutDocumentsSourcesMetaDataProvider
  {

    #region Private & Protected Fields

    /// <summary>
    /// Cache shared by every getter, RemoveSourceMetaData and SaveSourceMetaData; in this class it
    /// is filled once in the constructor and afterwards changed only by removals and saves, not
    /// reloaded from the registry.
    /// </summary>
    protected IList<CheckedOutDocumentsSourceDescriptor> checkedOutDocumentsSourcesMetaDataLoadedFromRegistry;
    /// <summary>
    /// Path relative to HKEY_CURRENT_USER, without the hive name, exactly as passed to the
    /// constructor.
    /// </summary>
    private string sourcesSettingsRootRegistryKeyPath;

    #endregion


    #region Construction

    /// <summary>
    /// Throws ArgumentException for a null or empty path and for a path with no existing key under
    /// HKEY_CURRENT_USER, so a constructed provider starts from an existing root.
    /// </summary>
    public CheckedOutDocumentsSourcesMetaDataProvider (string checkedOutDocumentsSourcesRootRegistryKey)
    {
      if (string.IsNullOrEmpty (checkedOutDocumentsSourcesRootRegistryKey))
      {
        throw new ArgumentException ("Der Registry-Schlüssel mit den Einträgen der einzelnen Check-Out Verzeichnisse ist null oder leer.");
      }

      // Opened read-only just to prove the key exists; the loader called below opens its own
      // writable handle.
      using (RegistryKey rootKey = Registry.CurrentUser.OpenSubKey (checkedOutDocumentsSourcesRootRegistryKey))
      {
        if (rootKey == null)
        {
          throw new ArgumentException ("Der Registry-Schlüssel mit den Einträgen der einzelnen Check-Out Verzeichnisse konnte nicht gefunden werden oder existiert nicht.");
        }

        // Must be set before the load call, because the loader reads the path through
        // SourcesSettingsRootRegistryKey.
        this.sourcesSettingsRootRegistryKeyPath = checkedOutDocumentsSourcesRootRegistryKey;

        this.checkedOutDocumentsSourcesMetaDataLoadedFromRegistry = LoadCheckedOutDocumentsSourcesMetaDataFromRegistry ();
      }
    }

    #endregion


    #region CheckedOutDocumentsSourcesMetaDataProvider Members

    /// <summary>
    /// Gets the root registry key where the check out sources are saved to.
    /// </summary>
    public string SourcesSettingsRootRegistryKey
    {
      get { return this.sourcesSettingsRootRegistryKeyPath; }
    }

    /// <summary>
    /// Returns DmsDesktopCheckedOutDocumentsSourceDescriptor which has been load from the registry if it is available else it returns null.
    /// </summary>
    public virtual DmsDesktopCheckedOutDocumentsSourceDescriptor GetDmsDesktopSourceMetaData ()
    {
      // Walks the cache in order; each later descriptor of this type replaces the current pick,
      // which moves to the removal list. For cached DMS entries A, B, C, A and B are removed and C
      // is returned; with none cached, null is returned and nothing is removed.
      DmsDesktopCheckedOutDocumentsSourceDescriptor dmsDesktopSourceDescriptor = null;
      List<DmsDesktopCheckedOutDocumentsSourceDescriptor> dmsDesktopSourcesDescriptorToRemove = new List<DmsDesktopCheckedOutDocumentsSourceDescriptor> ();

      if (checkedOutDocumentsSourcesMetaDataLoadedFromRegistry != null)
      {
        foreach (CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor in checkedOutDocumentsSourcesMetaDataLoadedFromRegistry)
        {
          if (checkedOutDocumentsSourceDescriptor is DmsDesktopCheckedOutDocumentsSourceDescriptor)
          {
            if (dmsDesktopSourceDescriptor != null)
              dmsDesktopSourcesDescriptorToRemove.Add (dmsDesktopSourceDescriptor);

            dmsDesktopSourceDescriptor = (DmsDesktopCheckedOutDocumentsSourceDescriptor)checkedOutDocumentsSourceDescriptor;
          }
        }
      }

      // Removal runs only after the foreach has finished, because RemoveSourceMetaData takes
      // entries out of the same cache list and changing it during enumeration would make the
      // enumerator throw.
      if (dmsDesktopSourcesDescriptorToRemove.Count > 0)
      {
        foreach (DmsDesktopCheckedOutDocumentsSourceDescriptor dmsDesktopSourceDescriptorToRemove in dmsDesktopSourcesDescriptorToRemove)
          RemoveSourceMetaData (dmsDesktopSourceDescriptorToRemove);
      }

      return dmsDesktopSourceDescriptor;
    }

    /// <summary>
    /// Returns ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor which has been load from the registry if it is available else it returns null.
    /// </summary>
    public virtual ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor GetObsalinWindowsClientSourceMetaData ()
    {
      // Same last-one-wins rule as GetDmsDesktopSourceMetaData, applied to the Windows-client
      // descriptor type; earlier duplicates are deleted from cache and registry.
      ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor obsalinWinClientSourceDescriptor = null;
      List<ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor> obsalinWinClientSourcesDescriptorToRemove = new List<ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor>();

      if (checkedOutDocumentsSourcesMetaDataLoadedFromRegistry != null)
      {
        foreach (CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor in checkedOutDocumentsSourcesMetaDataLoadedFromRegistry)
        {
          if (checkedOutDocumentsSourceDescriptor is ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor)
          {
            if (obsalinWinClientSourceDescriptor != null)
              obsalinWinClientSourcesDescriptorToRemove.Add(obsalinWinClientSourceDescriptor);

            obsalinWinClientSourceDescriptor = (ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor)checkedOutDocumentsSourceDescriptor;
          }
        }
      }

      if (obsalinWinClientSourcesDescriptorToRemove.Count > 0)
      {
        foreach (ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor obsalinWinClientSourceDescriptorToRemove in obsalinWinClientSourcesDescriptorToRemove)
          RemoveSourceMetaData(obsalinWinClientSourceDescriptorToRemove);
      }

      return obsalinWinClientSourceDescriptor;
  }

    /// <summary>
    /// Returns a list with the user defined CustomCheckedOutDocumentsSourceDescriptor which have been load from the registry.
    /// </summary>
    public virtual List<CustomCheckedOutDocumentsSourceDescriptor> GetCustomDefinedSourcesMetaData ()
    {
      // Returns a new list on each call, empty when nothing matches; duplicates of this type are
      // all kept and nothing is removed.
      List<CustomCheckedOutDocumentsSourceDescriptor> customDefinedSourcesDescriptor = new List<CustomCheckedOutDocumentsSourceDescriptor> ();

      if (checkedOutDocumentsSourcesMetaDataLoadedFromRegistry != null)
      {
        foreach (CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor in checkedOutDocumentsSourcesMetaDataLoadedFromRegistry)
        {
          if (checkedOutDocumentsSourceDescriptor is CustomCheckedOutDocumentsSourceDescriptor)
            customDefinedSourcesDescriptor.Add ((CustomCheckedOutDocumentsSourceDescriptor)checkedOutDocumentsSourceDescriptor);
        }
      }

      return customDefinedSourcesDescriptor;
    }


    /// <summary>
    /// Removes the spefiied descriptor from the local list and from the registry.
    /// </summary>
    public virtual void RemoveSourceMetaData (CheckedOutDocumentsSourceDescriptor sourceToRemoveDescriptor)
    {
      // Matching is by SourceId, not by reference, so a different object with the same id removes
      // the cached entry; only the first match is removed.
      if (sourceToRemoveDescriptor == null)
        throw new ArgumentNullException ("sourceToRemoveDescriptor");

      // 1. Remove from local list.
      CheckedOutDocumentsSourceDescriptor descriptorToRemoveFromLocalList = null;

      foreach (CheckedOutDocumentsSourceDescriptor descriptor in checkedOutDocumentsSourcesMetaDataLoadedFromRegistry)
      {
        if (descriptor.SourceId == sourceToRemoveDescriptor.SourceId)
        {
          descriptorToRemoveFromLocalList = descriptor;
          break;
        }
      }

      // When no id matches, the cache is left as it is; the registry step below still runs.
      if (descriptorToRemoveFromLocalList != null)
        checkedOutDocumentsSourcesMetaDataLoadedFromRegistry.Remove (descriptorToRemoveFromLocalList);

      // 2. Remove from registry.
      string keyName = RemoveRootFromRegistryKey (sourceToRemoveDescriptor.RegistryKeyWithSourceSettings); // We need the remaining part after HKEY_CURRENT_USER.
      // keyName is relative to HKEY_CURRENT_USER, as OpenSubKey and DeleteSubKey on
      // Registry.CurrentUser expect; a stored path with or without the hive prefix both work.
      bool keyExist = false;

      // Existence is checked first because RegistryKey.DeleteSubKey(string) throws
      // ArgumentException for a missing key; a missing key is simply skipped.
      using (RegistryKey rootKey = Registry.CurrentUser.OpenSubKey (keyName))
      {
        if (rootKey != null)
          keyExist = true;
      }

      if (keyExist)
        Registry.CurrentUser.DeleteSubKey (keyName);
    }


    /// <summary>
    /// Saves the specified CheckedOutDocumentsSource MetaData and returns the Reg-Key where the settings are saved to.
    /// </summary>
    public virtual string SaveSourceMetaData (CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor)
    {
      // The subkey path is the root path plus the descriptor's Name, so two descriptors with the
      // same Name share one key. Example: root Software\App\Sources and Name Projects give
      // Software\App\Sources\Projects.
      string registryKeyWhereSourceSettingsHaveBeenSaved = null;

      if (checkedOutDocumentsSourceDescriptor == null)
        throw new ArgumentNullException ("checkedOutDocumentsSourceDescriptor");

      // 1. Build Key for loacl user.
      registryKeyWhereSourceSettingsHaveBeenSaved = string.Format ("{0}\\{1}", SourcesSettingsRootRegistryKey, checkedOutDocumentsSourceDescriptor.Name);

      // Each known type gets its subkey created or opened with CreateSubKey, is written by its own
      // type's static saver, and then has the key path stored back into it; any other type writes
      // nothing and makes the method return null.
      if (checkedOutDocumentsSourceDescriptor is DmsDesktopCheckedOutDocumentsSourceDescriptor)
      {
        // 2.1 Save descriptor in local user registry.
        using (RegistryKey newRegKeyForSource = Registry.CurrentUser.CreateSubKey (registryKeyWhereSourceSettingsHaveBeenSaved))
        {
          DmsDesktopCheckedOutDocumentsSourceDescriptor.SaveSourceMetaDataInRegistry (newRegKeyForSource, checkedOutDocumentsSourceDescriptor as DmsDesktopCheckedOutDocumentsSourceDescriptor);
        }

        // 2.2 Save registry key in descriptor.
        CheckedOutDocumentsSourceDescriptor.SetRegistryKeyIn (checkedOutDocumentsSourceDescriptor, registryKeyWhereSourceSettingsHaveBeenSaved);
      }

      else if (checkedOutDocumentsSourceDescriptor is CustomCheckedOutDocumentsSourceDescriptor)
      {
        // 3.1 Save descriptor in local user registry.
        using (RegistryKey newRegKeyForSource = Registry.CurrentUser.CreateSubKey (registryKeyWhereSourceSettingsHaveBeenSaved))
        {
          CustomCheckedOutDocumentsSourceDescriptor.SaveSourceMetaDataInRegistry (newRegKeyForSource, checkedOutDocumentsSourceDescriptor as CustomCheckedOutDocumentsSourceDescriptor);
        }

        // 3.2 Save registry key in descriptor.
        CheckedOutDocumentsSourceDescriptor.SetRegistryKeyIn (checkedOutDocumentsSourceDescriptor, registryKeyWhereSourceSettingsHaveBeenSaved);
      }

      else if (checkedOutDocumentsSourceDescriptor is ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor)
    {
      // 2.1 Save descriptor in local user registry.
      using (RegistryKey newRegKeyForSource = Registry.CurrentUser.CreateSubKey(registryKeyWhereSourceSettingsHaveBeenSaved))
      {
        ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor.SaveSourceMetaDataInRegistry(newRegKeyForSource, checkedOutDocumentsSourceDescriptor as ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor);
      }

      // 2.2 Save registry key in descriptor.
      CheckedOutDocumentsSourceDescriptor.SetRegistryKeyIn(checkedOutDocumentsSourceDescriptor, registryKeyWhereSourceSettingsHaveBeenSaved);
    }

      else
        registryKeyWhereSourceSettingsHaveBeenSaved = null;

      // The cache changes only after a write has completed without throwing: an entry with the
      // same SourceId is replaced by the passed object, which is appended at the end of the list
      // rather than at the old position.
      if (registryKeyWhereSourceSettingsHaveBeenSaved != null && checkedOutDocumentsSourcesMetaDataLoadedFromRegistry != null)
      {
        CheckedOutDocumentsSourceDescriptor cachedDescriptor = checkedOutDocumentsSourcesMetaDataLoadedFromRegistry.FirstOrDefault (d => d.SourceId == checkedOutDocumentsSourceDescriptor.SourceId);
        if (cachedDescriptor != null)
          checkedOutDocumentsSourcesMetaDataLoadedFromRegistry.Remove (cachedDescriptor);
        checkedOutDocumentsSourcesMetaDataLoadedFromRegistry.Add (checkedOutDocumentsSourceDescriptor);
      }

      // Null signals an unsupported descriptor type; otherwise the path is relative to
      // HKEY_CURRENT_USER.
      return registryKeyWhereSourceSettingsHaveBeenSaved;
    }

    #endregion


    #region Protected Members

    /// <summary>
    /// Removes the registry key root part HKEY_CURRENT_USER.
    /// </summary>
    protected virtual string RemoveRootFromRegistryKey (string registryKey)
    {
      // Null or empty input is returned unchanged. Example:
      // HKEY_CURRENT_USER\Software\App\Sources\Projects becomes Software\App\Sources\Projects,
      // while a path without the hive name passes through as is.
      if (!string.IsNullOrEmpty (registryKey))
      {
        if (registryKey.StartsWith (Registry.CurrentUser.Name))
        {
          return registryKey = registryKey.Replace (Registry.CurrentUser.Name + "\\", string.Empty);
        }

        else
          return registryKey;
      }
      else
        return registryKey;
    }


    /// <summary>
    /// Loads all check out sources meta data saved in the registry.
    /// </summary>
    protected virtual IList<CheckedOutDocumentsSourceDescriptor> LoadCheckedOutDocumentsSourcesMetaDataFromRegistry ()
    {
      // Returns a list in every case, never null: a missing root, an empty root or an error while
      // enumerating gives an empty or partly filled list.
      IList<CheckedOutDocumentsSourceDescriptor> checkedOutDocumentsSourcesMetaData = new List<CheckedOutDocumentsSourceDescriptor> ();

      try
      {
        // Opened writable because subkeys whose descriptor fails to load are deleted through this
        // same handle.
        using (RegistryKey sourcesSettingsRegistryRootKey = Registry.CurrentUser.OpenSubKey (SourcesSettingsRootRegistryKey, true))
      {
          string[] eachSourceSettingsKeyNameInSourceSettingsRootKey = null;

          // 1. Read all registry keys where each source saved his setting descriptors.
          if (sourcesSettingsRegistryRootKey != null)
            eachSourceSettingsKeyNameInSourceSettingsRootKey = sourcesSettingsRegistryRootKey.GetSubKeyNames ();


          if (eachSourceSettingsKeyNameInSourceSettingsRootKey != null && eachSourceSettingsKeyNameInSourceSettingsRootKey.Length > 0)
          {
            // 2. build descriptors from reg keys.
            for (int i = 0; i < eachSourceSettingsKeyNameInSourceSettingsRootKey.Length; i++)
            {
              string regKeyName = eachSourceSettingsKeyNameInSourceSettingsRootKey [i];
              CheckedOutDocumentsSourceDescriptor checkedOutDocumentsSourceDescriptor = null;
              bool doNotSaveDescriptor = false;

              // Each subkey is offered to the DMS, custom and Windows-client descriptor types in
              // that order, and the first type whose ContainsRegistryKeyMetaDataOfSource accepts
              // it loads it. A subkey that no type accepts is neither added nor deleted.
              using (RegistryKey regKey = sourcesSettingsRegistryRootKey.OpenSubKey (regKeyName))
              {
                if (regKey != null)
                {
                  #region Case: DMSDesktopCheckedOutDocumentsSource

                  if (DmsDesktopCheckedOutDocumentsSourceDescriptor.ContainsRegistryKeyMetaDataOfSource (regKey))
                  {
                    // 2.1 Try to read descriptor from specified key.
                    try
                    {
                      checkedOutDocumentsSourceDescriptor = DmsDesktopCheckedOutDocumentsSourceDescriptor.LoadSourceMetaDataFromRegistry (regKey);
                    }
                    catch (Exception ex)
                    {
                      this.LogError ("While reading metadata of checked out documents source from registry an error has occured.", ex);
                      // Flagging the key makes the loop delete this subkey after its handle has
                      // been disposed, so a key that fails to load is gone on the next load
                      // instead of failing again.
                      doNotSaveDescriptor = true;
                    }
                  }
                  #endregion

                  #region Case: CustomCheckedOutDocumentsSource



                  else if (CustomCheckedOutDocumentsSourceDescriptor.ContainsRegistryKeyMetaDataOfSource (regKey))
                  {
                    // 2.2 Try to read descriptor from specified key.
                    try
                    {
                      checkedOutDocumentsSourceDescriptor = CustomCheckedOutDocumentsSourceDescriptor.LoadSourceMetaDataFromRegistry (regKey);
                    }
                    catch (Exception ex)
                    {
                      this.LogError ("While reading metadata of checked out documents source from registry an error has occured.", ex);
                      doNotSaveDescriptor = true;
                    }
                  }

                #endregion

                #region Case: ObsalinWindowsClientCheckedOutDocumentsSource



                  else if (ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor.ContainsRegistryKeyMetaDataOfSource (regKey))
                  {
                    // 2.3 Try to read descriptor from specified key.
                    try
                    {
                      checkedOutDocumentsSourceDescriptor = ObsalinWindowsClientCheckedOutDocumentsSourceDescriptor.LoadSourceMetaDataFromRegistry (regKey);
                    }
                    catch (Exception ex)
                    {
                      this.LogError("While reading metadata of checked out documents source from registry an error has occured.", ex);
                      doNotSaveDescriptor = true;
                    }
                  }

                #endregion



                }

                // Only a descriptor that was recognised and loaded without error enters the cache.
                if (!doNotSaveDescriptor && checkedOutDocumentsSourceDescriptor != null)
                  checkedOutDocumentsSourcesMetaData.Add (checkedOutDocumentsSourceDescriptor);
              }

              // Remove corrupt keys
              if (doNotSaveDescriptor)
                sourcesSettingsRegistryRootKey.DeleteSubKey (regKeyName);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Errors outside a single subkey's load, such as a failed open, enumeration or delete, are
        // logged and end the loop; descriptors added before the failure are kept.
        this.LogError ("While loading checked out documents sources from registry an error has occured.", ex);
      }

      return checkedOutDocumentsSourcesMetaData;
    }

    #endregion

  }
}
