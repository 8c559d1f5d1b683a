/*
 * Event data carrying the new setting. SettingID reads the setting's ID and gives null when the
 * setting itself is null.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using System;
    using Common.Interfaces.Settings;

    public class SettingChangedEventArgs : EventArgs
    {
        public SettingChangedEventArgs(ISetting newSetting)
        {
            NewSetting = newSetting;
        }

        public ISetting NewSetting { get; private set; }

        public string SettingID => NewSetting?.ID;
    }
}
