using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Adds a filedBy filter to the active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the filter type or adding type must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// </remarks>
    public class AddFilterFiledByFunction : AbstractAddFilterFunction
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("F3395055-F986-4339-B5CA-6144BCC1C2B8");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public AddFilterFiledByFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_ADDFILTER_FILEDBY;
            Name = StaticData.Messages.ScreenTip_SearchFilter_FiledBy;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchFilter_FiledBy;
            Command = Commands.SearchCommands.FilterFiledByTerm;
            SearchFilterType = DirectSearchFilterType.FiledBy;
        }
        #endregion

        #region public overrides properties

        /// <summary>
        /// Represents the icon bound to this function.
        /// </summary>
        public override System.Windows.Media.ImageSource Icon
        {
            get
            {
                if (icon == null)
                    Icon = StaticData.Images.SuchtoolsAbgelegtvon16;

                return icon;
            }
        }
        #endregion
    }
}
