using System.Collections.Generic;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Options.Common
{
    /// <summary>
    /// Keys of the dictionaries that the option converters make of a composite option value.
    /// Settings that name the same part of a value (e.g. the flag "d=" of the direct search settings) share one key.
    /// </summary>
    public static class OptionsDictionaryKeysList
    {
        private static readonly Dictionary<OptionSetting, string> _dictionaryKeys = new Dictionary<OptionSetting, string>
        {
            // direct search settings: "d=0;f=1;m=1;i=0;n=0;v=1#u=0;l10d=1;l100d=0;fromto=0"
            { OptionSetting.DirectSearchSearchForDocMasks, "d" },
            { OptionSetting.DirectSearchOpt_IsSearchInDescrptionSelected, "d" },
            { OptionSetting.DirectSearchSearchForFolders, "f" },
            { OptionSetting.DirectSearchOpt_IsFulltextSearchSelected, "f" },
            { OptionSetting.DirectSearchSearchForIds, "m" },
            { OptionSetting.DirectSearchOpt_IsSearchInMemoSelected, "m" },
            { OptionSetting.DirectSearchSearchInContent, "i" },
            { OptionSetting.DirectSearchOpt_IsSearchInIndexDataSelected, "i" },
            { OptionSetting.DirectSearchSearchNameFieldsDocFolder, "n" },
            { OptionSetting.DirectSearchOpt_IsSearchInNotesSelected, "n" },
            { OptionSetting.DirectSearchSearchInVersions, "v" },
            { OptionSetting.DirectSearchOpt_IsSearchInDocVersionsSelected, "v" },
            { OptionSetting.DirectSearchSearchInternetStyle, "u" },
            { OptionSetting.DirectSearchOpt_IsTimePeriodUnlimitedSelected, "u" },
            { OptionSetting.DirectSearchTerms10DaysOld, "l10d" },
            { OptionSetting.DirectSearchOpt_IsTimePeriodLast10DaysSelected, "l10d" },
            { OptionSetting.DirectSearchTerms100DaysOld, "l100d" },
            { OptionSetting.DirectSearchOpt_IsTimePeriodLast100DaysSelected, "l100d" },
            { OptionSetting.DirectSearchMetaDataFromTo, "fromto" },
            { OptionSetting.DirectSearchOpt_IsTimePeriodFromToSelected, "fromto" },

            // automatic check-in settings: "{active 0/1},{interval in minutes}"
            { OptionSetting.AutomaticallyCheckInServiceEnabled, "active" },
            { OptionSetting.AutomaticallyCheckInService_Activity, "active" },
            { OptionSetting.AutomaticDocumentCheckinIsActive, "active" },
            { OptionSetting.NumberOfMinutesUntilAutomaticallyCheckInIsPerformed, "interval" },
            { OptionSetting.AutomaticallyCheckInService_CheckInInterval, "interval" },
            { OptionSetting.ShowRestoreNotification, "interval" },
        };

        /// <summary>
        /// Gets the dictionary key of a setting; a setting not listed is keyed by its name.
        /// </summary>
        public static string EnsureDictionaryKeyFor(OptionSetting setting)
        {
            string key;
            return _dictionaryKeys.TryGetValue(setting, out key) ? key : setting.ToString();
        }
    }
}
