using System;
using System.ComponentModel;
using System.Windows.Data;
using Obsalin.NETClient.Common.Helpers;

// ReSharper disable InconsistentNaming

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    /// <summary>
    /// Interface IOptionSettingsProvider
    /// </summary>
    public interface IOptionSettingsProvider : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        ///   Gets indication if the service already has been disposed
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Determines whether the specified option group is visible 
        /// </summary>
        /// <param name="optionGroup">The option group</param>
        /// <param name="customOptGrpKey">The key if option group custom option group</param>
        bool IsOptionGroupVisible(OptionGroups optionGroup, string customOptGrpKey = null);

        /// <summary>
        /// Gets the converter for specified option
        /// </summary>
        /// <param name="customOptKey">The option key</param>
        IValueConverter GetConverterForCustomOptionValues(string customOptKey);

        /// <summary>
        /// Gets the default value for specified custom operon
        /// </summary>
        /// <param name="customOptionKey">The option key</param>
        /// <returns>The default value of the option</returns>
        string GetCustomOptionDefaultValue(string customOptionKey);

        /// <summary>
        /// Gets the option group after which custom options sholud be inserted
        /// </summary>
        /// <param name="customOptGrpKey">The cust customm option group key</param>
        /// <param name="position">The postion of custom option group</param>
        /// <returns>Option group after which the custom option group should be inserted</returns>
        OptionGroups GetInsertSettingForCustomOptionGroup(string customOptGrpKey, CustomOptionGroupInsertPosition position);

        /// <summary>
        /// Gets the option group after which custom options sholud be inserted
        /// </summary>
        /// <param name="customOptKey">The cust custm option  key</param>
        /// <param name="position">The postion of custom option inside the standard option group</param>
        /// <returns>Option after which the custom option should be inserted</returns>
        object GetInsertSettingForCustomOptionIntoOBSALINOptGrp(string customOptKey, CustomOptionInsertPosition position);
    }
}
