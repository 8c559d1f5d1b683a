using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Adds a mask filter to the active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the filter type or adding type must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// </remarks>
    public class AddFilterMaskFunction : AbstractAddFilterFunction
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("3D9D78B4-3745-4330-8D97-6A4E8AFF6D61");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public AddFilterMaskFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_ADDFILTER_MASK;
            Name = StaticData.Messages.ScreenTip_SearchFilter_Mask;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchFilter_Mask;
            Command = Commands.SearchCommands.FilterMaskTerm;
            SearchFilterType = DirectSearchFilterType.Mask;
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
                    Icon = StaticData.Images.SuchtoolsMaske16;

                return icon;
            }
        }
        #endregion
    }
}
