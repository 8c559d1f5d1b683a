using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;

namespace Obsalin.NETClient.Common.Interfaces.Options
{
    public interface IBasicOptionsValueProvider
    {
        /// <summary>
        ///     Gets option value for specific option key
        /// </summary>
        /// <param name="optionKey">Option key</param>
        /// <param name="excludeInheritedOptionValues">Indicates if the values from global option table should be considered </param>
        /// <param name="userOptGrpId">The id of user option group</param>
        /// <returns>Option value for specific option key</returns>
        object GetValue(ObsalinOptions optionKey, bool excludeInheritedOptionValues = false, int? userOptGrpId = null);

        /// <summary>
        ///     Gets option value for specific option key
        /// </summary>
        /// <param name="optionKey">Option key</param>
        /// <returns>Option value for specific option key</returns>
        ExtendedOptionValue GetExtendedOptValue(ObsalinOptions optionKey, bool excludeInheritedOptionValues = false, int? userOptGrpId = null);

        /// <summary>
        ///     Sets the option value for the option with key { key }
        /// </summary>
        /// <param name="userOptGrpId">The user option group id</param>
        /// <param name="optionKey">Option key</param>
        /// <param name="value">Option value</param>
        void SetValue(ObsalinOptions optionKey, object value, int? userOptGrpId = null);
    }
}
