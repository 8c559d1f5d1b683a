using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.DataBase.Options;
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
        yield return new OptionValuePair(Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, OpeningMode);
    }

    protected override void DeleteValueCore(IOptionValuesDataBase dataBase)
    {
        dataBase.DeleteOptionValue(Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, UserId);
    }

    protected override void InitializeCore()
    {
        var option = BusinessLayer.OptionsServices.OptionsMetaDataBase.GetMetaDataOfOption(Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode);

        if(option == null)
        {
            throw new InvalidOperationException("No meta data found for the option " + Enum.GetName(typeof(Common.Helpers.ObsalinOptions), Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode));
        }

        GroupTitle = option.OptionTitle;
    }

    protected override ExtendedOptionValue LoadValueCore(IBasicOptionsValueProvider provider, int? userId)
    {
        var value = provider.GetExtendedOptValue(Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, false, userId);
        OpeningMode = (CheckedOutDocumentOpeningMode)value.Value;

        return value;
    }

    protected override void SaveValueCore(IOptionsValueProvider provider)
    {
        provider.SetValue(Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode, OpeningMode, UserId);
    }

    protected override bool SearchTextCore(IOptionsMetaDataBase dataBase, string text)
    {
        return dataBase.GetMetaDataOfOption(Common.Helpers.ObsalinOptions.CheckedOutDocumentOpeningMode).Search(text);
    }
}
}
