using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Controls.Common.Interfaces.Functions;
using Microsoft.Win32;
using System;

namespace Obsalin.NETClient.Controls.Common.Functions.SearchFunctions
{
    /// <summary>
    /// Adds a mail to filter to the active direct search.
    /// </summary>
    /// <remarks>
    /// <para>Before executing this function the filter type or adding type must be set in the <see cref="FunctionExecutionEventArgs.Parameter"/> property of the argument.</para>
    /// </remarks>
    public class AddFilterMailToFunction : AbstractAddFilterFunction
    {
        #region public const fields

        /// <summary>
        /// The function globally unique identifier
        /// </summary>
        public static readonly Guid FUNCTION_GUID = new Guid("74C91253-4F51-4436-8B9F-550EE9BC3FFE");

        #endregion

        #region public ctors

        /// <summary>
        /// Public paramterless constructor for design-time purpose only
        /// </summary>
        public AddFilterMailToFunction()
        {
            ObsalinFunction = Obsalin.NETClient.Common.Helpers.Functions.DIRECTSEARCH_ADDFILTER_MAILTO;
            Name = StaticData.Messages.ScreenTip_SearchFilter_MailTo;
            GUID = FUNCTION_GUID;
            ToolTip = StaticData.Messages.ToolTip_SearchFilter_MailTo;
            Command = Commands.SearchCommands.FilterMailToTerm;
            SearchFilterType = DirectSearchFilterType.MailTo;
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
                    Icon = StaticData.Images.DmsAn16;

                return icon;
            }
        }
        #endregion
    }
}
