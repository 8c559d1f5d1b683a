using System;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains information for a single business solution action
    /// </summary>
    public class ActionDefinition
    {
        private const string ADVANCED_ACTION_KEY = "ADVANCED_ACTION";
        private const string SIMPLE_ACTION_KEY = "SIMPLE_ACTION";

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinition"/> class.
        /// </summary>
        /// <param name="definitionJToken">Json action definition parsed in a <see cref="JToken"/> instance</param>
        public ActionDefinition(JToken definitionJToken)
        {
            if (definitionJToken is null)
                throw new ArgumentNullException(nameof(definitionJToken));

            var actionTypeString = definitionJToken["type"].TryGetStringValue();

            if (string.Equals(actionTypeString, ADVANCED_ACTION_KEY, StringComparison.InvariantCultureIgnoreCase))
                ActionType = BusinessSolutionActionType.AdvancedAction;
            else if (string.Equals(actionTypeString, SIMPLE_ACTION_KEY, StringComparison.InvariantCultureIgnoreCase))
                ActionType = BusinessSolutionActionType.SimpleAction;
            else
                ActionType = BusinessSolutionActionType.Unknown;

            Ribbon = !definitionJToken["ribbon"].IsNull() ? new ActionDefinitionRibbonDescription(definitionJToken["ribbon"]) : null;
            Action = !definitionJToken["action"].IsNull() ? new ActionDefinitionConfiguration(definitionJToken["action"]) : null;
        }

        /// <summary>
        /// Contains the action type according to business solutions
        /// </summary>
        public BusinessSolutionActionType ActionType { get; }

        /// <summary>
        /// Describes how ribbon buttons and groups are supposed to be displayed
        /// </summary>
        public ActionDefinitionRibbonDescription Ribbon { get; }

        /// <summary>
        /// Holds advanced configuration for the action
        /// </summary>
        public ActionDefinitionConfiguration Action { get; }
    }
}
