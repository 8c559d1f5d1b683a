using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Provider;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    public interface IOptionValuesDataBase : INotifyPropertyChanged
    {
        #region State helpers

        /// <summary>
        ///     Gets the Disposed property
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        ///     Gets if all tables are initialized
        /// </summary>
        bool IsInitialized { get; }

        #endregion

        /// <summary>
        ///     Gets table combining standard option values withing the global options, constructed
        ///     at the startup of the client
        /// </summary>
        IOptionValuesTable StandardOptionValuesTable { get; }

        /// <summary>
        ///     Gets table combining global option values within the user option groups values,
        ///     dynamically constructed depending of login user
        /// </summary>
        IOptionValuesTable GlobalOptionValuesTable { get; }

        /// <summary>
        ///     Gets table contains all settings saved from user dialog(user groups setings as well), dynamically
        ///     constructed depending of login user
        /// </summary>
        IOptionValuesTable CurrentUserOptionValuesTable { get; }

        /// <summary>
        ///     Gets table containing all setting saved from user dialog, dynamically
        ///     constructed setting of user login user
        /// </summary>
        /// <param name="optionKey"><see cref="ObsalinOptions" /> for which the value should be get</param>
        /// <param name="userOptGrpId">User option group id</param>
        /// <param name="excludeInheritedOptions">
        ///     Excluding the values from of { GlobalOptionValuesTable } and
        ///     { StandardOptionValuesTable }
        /// </param>
        IOption GetOption(ObsalinOptions optionKey, int? userOptGrpId = null, bool excludeInheritedOptions = true);

        /// <summary>
        ///     Deletes the option value of the specified option if exists in the table wit level { OptionValuesLevel }
        /// </summary>
        void DeleteOptionValue(ObsalinOptions option, int? userOptGrpId = null);

        /// <summary>
        ///     Gets the specific options table, depending on { optionValuesLevel } and { userOptGrpId } parameters
        /// </summary>
        /// <param name="userOptGrpId">The user option group id</param>
        IOptionValuesTable GetOptionTableOf(int? userOptGrpId = null);

        /// <summary>
        /// Remove option values tables
        /// </summary>
        void RemoveOptionValuesTables();

        /// <summary>
        ///     Saves the values of all tables with greather level then
        ///     <see cref="OptionValuesLevel.Standard" />  and with option group id
        ///     { userOptGrpId }
        /// </summary>
        /// <param name="userOptGrpId">The id of user option group</param>
        void SaveOptionValuesOf(int userOptGrpId);
    }
}
