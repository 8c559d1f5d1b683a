using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Adds a date filter to the active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the filter type or adding type must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// </remarks>
    public class AddFilterDateFunction : AbstractAddFilterFunction
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("7E3EF399-BBDF-4174-9A9A-F0A0F44A865D");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public AddFilterDateFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_ADDFILTER_DATE;
            Name = StaticData.Messages.ScreenTip_SearchFilter_Date;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchFilter_Date;
            Command = Commands.SearchCommands.FilterDateTerm;
            SearchFilterType = DirectSearchFilterType.Date;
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
                    Icon = StaticData.Images.SuchtoolsDatum16;

                return icon;
            }
        }
        #endregion
    }
}
