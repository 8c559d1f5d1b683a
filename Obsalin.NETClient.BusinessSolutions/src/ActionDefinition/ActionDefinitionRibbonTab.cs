using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains information about a ribbon tab for business solution action buttons
    /// </summary>
    public class ActionDefinitionRibbonTab
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionRibbonTab"/> class.
        /// </summary>
        /// <param name="ribbonTabJToken">The ribbon tab definition used to create an instance.</param>
        public ActionDefinitionRibbonTab(JToken ribbonTabJToken)
        {
            if (ribbonTabJToken is null)
                throw new ArgumentNullException(nameof(ribbonTabJToken));

            Name = ribbonTabJToken["name"].TryGetStringValue();
            Text = ribbonTabJToken["text"].TryGetStringValue();
            Position = ribbonTabJToken["position"].TryGetIntValue();
        }

        /// <summary>
        /// Gets the name of the ribbon tab
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the tab text of the ribbon tab
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the position of the ribbon tab
        /// </summary>
        public int Position { get; }
    }
}
