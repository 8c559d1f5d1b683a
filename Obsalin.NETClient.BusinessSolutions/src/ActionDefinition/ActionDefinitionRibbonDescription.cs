using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Provides description of a business solution ribbon 
    /// </summary>
    public class ActionDefinitionRibbonDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionRibbonDescription"/> class.
        /// </summary>
        /// <param name="ribbonJToken">Json ribbon definition parsed in a <see cref="JToken"/> instance</param>
        public ActionDefinitionRibbonDescription(JToken ribbonJToken)
        {
            if (ribbonJToken is null)
                throw new ArgumentNullException(nameof(ribbonJToken));

            RibbonTab = !ribbonJToken["ribbonTab"].IsNull() ? new ActionDefinitionRibbonTab(ribbonJToken["ribbonTab"]) : null;
            ButtonGroup = !ribbonJToken["buttongroup"].IsNull() ? new ActionDefinitionButtonGroup(ribbonJToken["buttongroup"]) : null;
            Button = !ribbonJToken["button"].IsNull() ? new ActionDefinitionRibbonButton(ribbonJToken["button"], ButtonGroup?.Size ?? BusinessSolutionButtonSizeMode.Unknown) : null;
        }

        /// <summary>
        /// Gets the description of the ribbon tab
        /// </summary>
        public ActionDefinitionRibbonTab RibbonTab { get; }

        /// <summary>
        /// Gets the desciption of the button group
        /// </summary>
        public ActionDefinitionButtonGroup ButtonGroup { get; }

        /// <summary>
        /// Gets the button description
        /// </summary>
        public ActionDefinitionRibbonButton Button { get; }
    }
}
