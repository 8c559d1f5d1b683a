/*
 * Layers a set of imported option values over a real options provider for one user option group,
 * the one whose id is ImportUserId. Reads for that group are answered from the ImportedOptions
 * dictionary when it holds the key. Otherwise they fall through to RealProvider, as do reads for
 * every other group. Writes always go to RealProvider. GetExtendedOptValue also reports which
 * option table the imported value came from, looked up through BusinessLayer.
 */
using System;
using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// value provider supports getting and setting of imported options
    /// </summary>
  public class ImportedOptionsValuesProvider : IBasicOptionsValueProvider
  { 
    [NotNull]
    public IBusinessLayer BusinessLayer { get; private set; }
    
    /// <summary>
    /// An int defaults to 0, so until it is set, group id 0 is treated as the import group. A null
    /// group id never matches, because the lifted nullable comparison is false.
    /// </summary>
    public int ImportUserId { get; set; }
    /// <summary>
    /// The constructor creates this empty, and callers fill it through the getter. While it is
    /// empty, every read falls through to RealProvider.
    /// </summary>
    [NotNull]
    public IDictionary<ObsalinOptions, object> ImportedOptions { get; private set; }
    [NotNull]
    public IOptionsValueProvider RealProvider { get; private set; }
    /// <summary>
    /// Both arguments are required; a null for either throws ArgumentNullException before any
    /// property is assigned.
    /// </summary>
    public ImportedOptionsValuesProvider([NotNull]IOptionsValueProvider realProvider, [NotNull]IBusinessLayer businessLayer)
    {
      if (realProvider == null) throw new ArgumentNullException("realProvider");
      if (businessLayer == null) throw new ArgumentNullException("businessLayer");

      BusinessLayer = businessLayer;
      RealProvider = realProvider;
      ImportedOptions = new Dictionary<ObsalinOptions, object>();
    }
    #region IOptionsValueProvider Members

    public ExtendedOptionValue GetExtendedOptValue(ObsalinOptions optionKey, bool excludeInheritedOptionValues = false, int? userOptGrpId = null)
    {
      // case import user options table selected
      if (userOptGrpId == ImportUserId)
      {
        object retVal;
        // try get imported option
        if (ImportedOptions.TryGetValue(optionKey, out retVal) && BusinessLayer != null)
        {
          IOptionValuesTable optTable = null;
          // A break anywhere in this chain leaves optTable null, and the value is then reported
          // with Messages.UnknownSource and ImportUserId as its source.
          if (BusinessLayer.OptionsServices != null && BusinessLayer.OptionsServices.OptionValuesDataBase != null)
          {
            optTable = BusinessLayer.OptionsServices.OptionValuesDataBase.GetOptionTableOf(ImportUserId);
          }
            if(optTable != null) { 
            // When the group's table has a higher-level table, that table's name and id are
            // carried as a second source.
            if (optTable.HigherLevelOptionValuesTable != null)
            {
              return new ExtendedOptionValue(retVal, optTable.Name, optTable.UserOptGroupId, optTable.HigherLevelOptionValuesTable.Name, optTable.HigherLevelOptionValuesTable.UserOptGroupId);
            }
            return new ExtendedOptionValue(retVal, optTable.Name, optTable.UserOptGroupId);
          }
            return new ExtendedOptionValue(retVal, Messages.UnknownSource , ImportUserId);
        }
        else
        {
          // otherwise return inherited option if any
          return RealProvider.GetExtendedOptValue(optionKey,excludeInheritedOptionValues, userOptGrpId);
        }
      }

      return RealProvider.GetExtendedOptValue(optionKey, excludeInheritedOptionValues, userOptGrpId);
    }

    public object GetValue(ObsalinOptions optionKey, bool excludeInheritedOptionValues = false, int? userOptGrpId = null)
    {
      // case import user options table selected
      if (userOptGrpId == ImportUserId)
      {
        // return imported option if any
        object value;
        if (ImportedOptions.TryGetValue(optionKey, out value) == true)
        {
          return value;
        }
      }

      return RealProvider.GetValue(optionKey,excludeInheritedOptionValues, userOptGrpId);
    }

    /// <summary>
    /// Imported values are left untouched here, so after a write, a read for the import group still
    /// returns the imported value for any key the dictionary holds.
    /// </summary>
    public void SetValue(ObsalinOptions optionKey, object value, int? userOptGrpId = null)
    {
      // we do not want to set our imported options, we want to get them!
      RealProvider.SetValue(optionKey, value, userOptGrpId);
    }

    #endregion
  }
}
