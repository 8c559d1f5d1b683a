namespace Obsalin.NETClient.Common.Interfaces.Settings
{
    /// <summary>
    ///     Common data base for UI settings like translations etc.
    /// </summary>
    public interface IUISettingsCommonDataBase
    {
        /// <summary>
        ///     Gets the setting name
        /// </summary>
        /// <param name="settingID">The setting  id</param>
        /// <returns>The setting name</returns>
        string GetSettingName(string settingID);

        /// <summary>
        ///     Gets the setting description
        /// </summary>
        /// <param name="settingID">The setting  id</param>
        /// <returns>The setting description</returns>
        string GetSettingDescription(string settingID);
    }
}
