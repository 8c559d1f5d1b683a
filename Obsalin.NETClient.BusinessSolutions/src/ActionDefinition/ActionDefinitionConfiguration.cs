using System;
using Obsalin.NETClient.BusinessSolutions.Helper;
using Obsalin.NETClient.Workflows.Extensions;
using Newtonsoft.Json.Linq;

namespace Obsalin.NETClient.BusinessSolutions.ActionDefinition
{
    /// <summary>
    /// Contains all action configuration data
    /// </summary>
    public class ActionDefinitionConfiguration
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDefinitionConfiguration"/> class.
        /// </summary>
        /// <param name="actionJToken">The action definition json parsed in a <see cref="JToken"/> object</param>
        public ActionDefinitionConfiguration(JToken actionJToken)
        {
            if (actionJToken is null)
                throw new ArgumentNullException(nameof(actionJToken));

            SelectSolutionType = !actionJToken["selectType"].IsNull() ? new ActionDefinitionSelectType(actionJToken["selectType"]) : null;

            FunctionName = actionJToken["fct"].TryGetStringValue();
            SolutionName = actionJToken["solution"].TryGetStringValue();
            ServerComponent = BusinessSolutionHelper.GetServerComponent(actionJToken["type"].TryGetStringValue());
            ConfigurationTemplate = actionJToken["cfgTemplate"].TryGetStringValue();

            Locale = !actionJToken["locale"].IsNull() ? new ActionDefinitionLocale(actionJToken["locale"]) : null;
            SelectTree = !actionJToken["selectTree"].IsNull() ? new ActionDefinitionSelectTree(actionJToken["selectTree"]) : null;
            Preconditions = !actionJToken["preconditions"].IsNull() ? new ActionDefinitionPreconditions(actionJToken["preconditions"]) : null;
        }

        /// <summary>
        /// Contains configuration for selecting a solution type
        /// </summary>
        public ActionDefinitionSelectType SelectSolutionType { get; }

        /// <summary>
        /// Name of the function, that gets used if a button is used
        /// </summary>
        public string FunctionName { get; }

        /// <summary>
        /// The name of the business solution this action was declared for
        /// </summary>
        public string SolutionName { get; }

        /// <summary>
        /// Gets the type of the server component, that is responsible for executing the action
        /// </summary>
        public ActionExecutionServerComponent ServerComponent { get; }

        /// <summary>
        /// Gets the configuration that belongs to the action name as provided by the client
        /// </summary>
        public string ConfigurationTemplate { get; }

        /// <summary>
        /// If a property is provided, call the callback with parameter errorDlgOptions. 
        /// Contains option to display a different error dialog for this action
        /// </summary>
        public ActionDefinitionLocale Locale { get; }

        /// <summary>
        /// If a property is provided, its presence will trigger the *treeSelect* dialog
        /// </summary>
        public ActionDefinitionSelectTree SelectTree { get; }

        /// <summary>
        /// If this property is specified, the action button corresponding to the script
        /// will be displayed depending on the precondition described as function
        /// </summary>
        public ActionDefinitionPreconditions Preconditions { get; }
    }
}
