/*
 * Holds the permission copy mode for the ArchiveEntryCopyPermissions option and moves it between
 * the option stores and the bound view. InitializeCore takes the group title from the option's
 * metadata. LoadValueCore reads the stored value for a user into PermissionCopyMode.
 * SaveValueCore, DeleteValueCore and GetCurrentValues all use the same option key, and saving and
 * deleting are scoped by UserId. DeleteValueCore, LoadValueCore and SaveValueCore reject a null
 * store argument with ArgumentNullException.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Common.Extensions;
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.Options.ViewModels.OptionControls
{
/// <summary>
/// A view model representation of the permission copy modus option.
/// </summary>
public class ArchiveEntryCopyPermissionsOptionViewModel : OptionViewModel
{
    private PermissionCopyMode _permissionCopyMode;

    public ArchiveEntryCopyPermissionsOptionViewModel()
    {
    }

    /// <summary>
    /// Gets or sets the permission copy mode of the represented option.
    /// </summary>
    public PermissionCopyMode PermissionCopyMode
    {
        get { return _permissionCopyMode; }
        set
        {
            // Assigning the current mode again does nothing, so reloading an unchanged value
            // raises neither notification.
            if(_permissionCopyMode != value)
            {
                _permissionCopyMode = value;

                // The value-change notice goes out before the property-change notice, and both
                // only fire on a real change.
                NotifyValueChanged();
                OnPropertyChanged("PermissionCopyMode");
            }
        }
    }

    protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
    {
        if(dataBase == null)
        {
            throw new ArgumentNullException("dataBase");
        }

        dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions, UserId);
    }

    /// <summary>
    /// Gets the current value(s) of all options associated with the current view model.
    /// </summary>
    /// <returns>Returns an IEnumerable of current option values.</returns>
    public override IEnumerable<OptionValuePair> GetCurrentValues()
    {
        // The iterator runs lazily, so the pair holds the mode as it is when the sequence is
        // enumerated, not when GetCurrentValues is called.
        yield return new OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions, PermissionCopyMode);
    }

    protected override void InitializeCore()
    {
        var option = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions);

        if(option == null)
        {
            // Initialization fails outright when the metadata store has no entry for this option;
            // the message names the enum member, here ArchiveEntryCopyPermissions.
            throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions));
        }

        GroupTitle = option.OptionTitle;
    }

    protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
    {
        if(provider == null)
        {
            throw new ArgumentNullException("provider");
        }

        // Reads with the caller-supplied userId rather than the view model's UserId, and the whole
        // extended value is handed back to the caller after the mode is applied.
        var value = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions, false, userId);

        // The cast expects the stored value to unbox to PermissionCopyMode; assigning through the
        // property raises notifications only if the mode differs.
        PermissionCopyMode = (PermissionCopyMode)value.Value;

        return value;
    }

    protected override void SaveValueCore(IOptionsValueProvider provider)
    {
        if(provider == null)
        {
            throw new ArgumentNullException("provider");
        }

        provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions, PermissionCopyMode, UserId);
    }

    protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
    {
        return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.ArchiveEntryCopyPermissions).Search(text);
    }
}
}
