using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Adds a object type filter to the active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the filter type or adding type must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// </remarks>
    public class AddFilterObjectTypeFunction : AbstractAddFilterFunction
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("8C5F45DE-DB9C-4DE9-AFEE-AD27BA742C59");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public AddFilterObjectTypeFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_ADDFILTER_OBJECTTYPE;
            Name = StaticData.Messages.ScreenTip_SearchFilter_ObjectType;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchFilter_ObjectType;
            Command = Commands.SearchCommands.FilterObjectTypeTerm;
            SearchFilterType = DirectSearchFilterType.ObjectType;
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
                    Icon = StaticData.Images.SuchtoolsObjekttyp16;

                return icon;
            }
        }
        #endregion
    }
}
