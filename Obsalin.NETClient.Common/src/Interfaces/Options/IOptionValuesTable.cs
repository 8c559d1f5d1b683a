using System.Collections.Generic;
using System.ComponentModel;
using Obsalin.NETClient.Common.Helpers;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    public interface IOptionValuesTable : INotifyPropertyChanged
    {
        #region State helpers

        /// <summary>
        ///     Gets the Disposed property
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        ///     Gets if the table is alredy initialized
        /// </summary>
        bool IsInitialized { get; }

        #endregion

        /// <summary>
        ///     Gets the name of the option group
        /// </summary>
        string Name { get; }

        /// <summary>
        ///     Gets the id of the user option group
        /// </summary>
        int? UserOptGroupId { get; }

        /// <summary>
        ///     Gets or Sets the level of the option vlaues
        /// </summary>
        OptionValuesLevel Level { get; }

        /// <summary>
        /// Gets higher level { OptionValuesTable } the current table depends on
        /// </summary>
        IOptionValuesTable HigherLevelOptionValuesTable { get; }

        /// <summary>
        ///     Gets a option balue for specified option
        /// </summary>
        /// <param name="optionKey">Key of the option</param>
        /// <param name="excludeInheritedOptions">Excluding the values from of { OptionValuesLevel.Standard } and { OptionValuesLevel.Global }</param>
        IOption GetOption(ObsalinOptions optionKey, bool excludeInheritedOptions = true);

        /// <summary>
        ///     Gets a options from the option table
        /// </summary>
        IReadOnlyList<IOption> GetOptions();
    }
}
