/*
 * Holds the opening mode for checked-out documents under the CheckedOutDocumentOpeningMode option
 * key and follows the same load, save, delete and search cycle as the other option view models.
 * InitializeCore takes the group title from metadata, and LoadValueCore reads the value for a user
 * into OpeningMode. SaveValueCore and DeleteValueCore write or remove the value under UserId.
 * These methods use their provider or database argument directly, so a null argument surfaces as a
 * NullReferenceException.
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
public class CheckedOutDocumentOpeningModeOptionViewModel : OptionViewModel
{
    private CheckedOutDocumentOpeningMode _openingMode;

    public CheckedOutDocumentOpeningModeOptionViewModel()
    {
    }

    public CheckedOutDocumentOpeningMode OpeningMode
    {
        get { return _openingMode; }
        set
        {
            // Equal values are ignored, so a reload with the same mode raises no
            // NotifyValueChanged or property notification.
            if(_openingMode != value)
            {
                _openingMode = value;

                NotifyValueChanged();
                OnPropertyChanged("OpeningMode");
            }
        }
    }

    public override IEnumerable<OptionValuePair> GetCurrentValues()
    {
        // Evaluated lazily on enumeration; exactly one pair is yielded, holding the mode at that
        // moment.
        yield return new OptionValuePair(Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, OpeningMode);
    }

    protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
    {
        dataBase.DeleteOptionValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, UserId);
    }

    protected override void InitializeCore()
    {
        var option = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode);

        if(option == null)
        {
            throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Obsalin.NETClient.Common.Helpers.ObsalinOptions), Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode));
        }

        GroupTitle = option.OptionTitle;
    }

    protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
    {
        // Reads with the caller-supplied userId; the extended value is returned unchanged after
        // OpeningMode is set from it.
        var value = provider.GetExtendedOptValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, false, userId);
        // The stored value must unbox to a type compatible with CheckedOutDocumentOpeningMode,
        // otherwise the cast throws InvalidCastException.
        OpeningMode = (CheckedOutDocumentOpeningMode)value.Value;

        return value;
    }

    protected override void SaveValueCore(IOptionsValueProvider provider)
    {
        provider.SetValue(Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, OpeningMode, UserId);
    }

    protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
    {
        return dataBase.GetMetaDataOfOption(Obsalin.NETClient.Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode).Search(text);
    }
}
}
