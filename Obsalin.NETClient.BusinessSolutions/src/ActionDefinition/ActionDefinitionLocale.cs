using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Provides description of a business solution locale
    /// </summary>
    public class ActionDefinitionLocale
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionLocale"/> class.
        /// </summary>
        /// <param name="localeJToken">Json locale definition parsed in a <see cref="JToken"/> instance</param>
        public ActionDefinitionLocale(JToken localeJToken)
        {
            if (localeJToken is null)
                throw new ArgumentNullException(nameof(localeJToken));

            ErrorDialogTitle = localeJToken["errorDlgTitle"].TryGetStringValue();
            TypesDialogTitle = localeJToken["typesDlgTitle"].TryGetStringValue();
            TypesDialogHeader = localeJToken["typesDlgHeader"].TryGetStringValue();
            TypesDialogText = localeJToken["typesDlgText"].TryGetStringValue();
            TypesDialogNoTypes = localeJToken["typesDlgNoTypes"].TryGetStringValue();
            TreeDialogTitle = localeJToken["treeDlgTitle"].TryGetStringValue();
            TreeDialogHeader = localeJToken["treeDlgHeader"].TryGetStringValue();
            TreeDialogRootName = localeJToken["treeDlgRootName"].TryGetStringValue();
        }

        /// <summary>
        /// Gets the title if the error dialog
        /// </summary>
        public string ErrorDialogTitle { get; }

        /// <summary>
        /// Gets the title of the types dialog
        /// </summary>
        public string TypesDialogTitle { get; }

        /// <summary>
        /// Gets the header of the types dialog
        /// </summary>
        public string TypesDialogHeader { get; }

        /// <summary>
        /// Gets the text of the types dialog
        /// </summary>
        public string TypesDialogText { get; }

        /// <summary>
        /// Gets the text of the types dialog that gets displayed if there are no types to select
        /// </summary>
        public string TypesDialogNoTypes { get; }

        /// <summary>
        /// Gets the title of the tree dialog
        /// </summary>
        public string TreeDialogTitle { get; }

        /// <summary>
        /// Gets the header of the tree dialog
        /// </summary>
        public string TreeDialogHeader { get; }

        /// <summary>
        /// Gets the root name of the tree dialog
        /// </summary>
        public string TreeDialogRootName { get; }
    }
}
